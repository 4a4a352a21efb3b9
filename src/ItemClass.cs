/*
 * Moves a collectable pickup in a thrown arc. Each enable picks a random sideways speed in [-5, 5]
 * and an upward speed in [3, 10]. Each unpaused physics step translates by these speeds, subtracts
 * 1.2 of gravity and eases the sideways speed toward zero. Touching the hero's coin collider while
 * the hero lives reports _type as collected and removed, then recycles; falling to y -800 reports
 * removal only. A game state other than InGame or Pause recycles it at once.
 */
using System;
using UnityEngine;
public class ItemClass : MonoBehaviour
{
    private bool isCollected = false;
    private float upForce;
    private float sideForce;
    private float _gravitation = 1.2f;
    private float upForceMax = 10.0f;
    private float sideForceMax = 5.0f;

    protected int _type = (int)GameController.PowerUpType.PowerUp;
    private bool _moveSide;
    protected bool _isPause;
    virtual protected void Start()
    {
    }

    void OnEnable()
    {
        sideForce = UnityEngine.Random.Range(sideForceMax * -1, sideForceMax);
        upForce = UnityEngine.Random.Range(3.0f, upForceMax);
        isCollected = false;
        _moveSide = true;
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;

    }
    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
    }

    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.InGame:
                _isPause = false;
                ResumeAnimation();
                break;
            case GameController.GameState.Pause:
                _isPause = true;
                break;
            default:
                this.Recycle();
                break;
        }
    }
    void ResumeAnimation()
    {

    }
    virtual protected void OnTriggerEnter2D(Collider2D obj)
    {
        switch (obj.tag)
        {
            case "HeroCoinCollider":
                // isCollected stops a second trigger from collecting the item twice.
                if (!isCollected && !heroClass.IsDead)
                {
                    isCollected = true;
                    EventsManager.CollectPowerUp(_type);
                    EventsManager.UpdatePowerUpRemoveFromStage(_type);
                    this.Recycle();
                }
                break;
        }
    }
    void FixedUpdate()
    {
        // Reads the global pause flag; the local _isPause set by the handler is not used here.
        if (GameController.IsPause) return;
        // Speeds are distances per fixed step and are not scaled by time. An upForce of 10 moves
        // up 10, then 8.8, and so on down to 0.4, and turns downward on the tenth step.
        transform.Translate(sideForce, upForce, 0);
        upForce -= this._gravitation;
        // Once sideForce reaches or crosses zero it is left alone, so it may rest a little past
        // zero. A starting value of exactly 0 is never changed.
        if (_moveSide)
        {
            if (sideForce < 0)
            {
                sideForce += 0.2f;
                if (sideForce >= 0)
                {
                    _moveSide = false;
                }

            }
            else if (sideForce > 0)
            {
                sideForce -= 0.2f;
                if (sideForce <= 0)
                {
                    _moveSide = false;
                }
            }
        }
        if (transform.localPosition.y <= -800f)
        {
            EventsManager.UpdatePowerUpRemoveFromStage(_type);
            this.Recycle();
        }

    }
}
