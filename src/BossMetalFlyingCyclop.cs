/*
 * Type-3 boss that on each enable sets max health to 3000 times the stage, for example 3000 at
 * stage 1, and starts in the entry state. When a path ends while it is alive, it goes to its idle
 * pose, stops tweens and hands control to Boss3StateMovementPattern.
 */
using UnityEngine;
using pumpkin.display;

public class BossMetalFlyingCyclop : BossClass 
{
    protected override void Awake() 
    {
        _type = 3;
        _bulletType = 5;
        base.Awake();
    }
    public override void LaserAttack() 
    {
        bossMv.gotoAndStop(2);
    }

    public override void SetIdle() 
    {
        bossMv.gotoAndStop(1);
    }

    protected override void OnPathComplete()
    {
        if (!isDead) 
        {
            SetIdle();
            iTween.Stop(gameObject);
            GoToState(stBoss3StateMovementPattern);
        }
    }

    protected override void OnEnable()
    {
        Debug.Log("Spawn Giant Cyclops");
        base.OnEnable ();

        maxHealth = 3000f * GameController.Stage;
        health = maxHealth;

        GoToState(stBossStateEntry);
    }
}
