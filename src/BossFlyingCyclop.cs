/*
 * Type-1 boss that sets its type and bullet type before base Awake. On each enable it sets max
 * health to 500 times the stage and enters the entry state.
 */
using UnityEngine;

public class BossFlyingCyclop : BossClass 
{
    protected override void Awake() 
    {
        _type = 1;
        _bulletType = 5;
        base.Awake();
    }

    protected override void CloseEyes()
    {
    }

    protected override void OnEnable()
    {
        Debug.Log("Spawn Flying Cyclops");
        base.OnEnable();

        maxHealth = 500f * GameController.Stage;
        health = maxHealth;

        GoToState(stBossStateEntry);
    }
}
