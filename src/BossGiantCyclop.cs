/*
 * Type-2 boss that on each enable sets max health to 2000 times the stage, for example 4000 at
 * stage 2, and starts in the second entry state. Whenever a movement path ends while it is alive,
 * it returns to the idle pose, stops tweens and re-enters Boss2StateMovementPattern, which picks a
 * new random path.
 */
using UnityEngine;
using pumpkin.display;

public class BossGiantCyclop : BossClass 
{
    protected override void Awake() 
    {
        _type = 2;
        _bulletType = 5;
        base.Awake();
    }
    public override void GiantAttack() 
    {
        bossMv.gotoAndStop(2);
    }

    public override void GiantIdle() 
    {
        bossMv.gotoAndStop(1);
    }

    protected override void OnPathComplete()
    {
        if (!isDead) 
        {
            GiantIdle();
            iTween.Stop(gameObject);
            GoToState(stBoss2StateMovementPattern);
        }
    }

    protected override void OnEnable()
    {
        Debug.Log("Spawn Giant Cyclops");
        base.OnEnable ();

        maxHealth = 2000f * GameController.Stage;
        health = maxHealth;

        GoToState(stBossStateEntry2);
    }
}
