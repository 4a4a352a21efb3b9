/*
 * Tracks one fairy's five lives. Touching a live enemy, a touched-down meteor or a live boss costs
 * a life while the game is InGame and the hero is neither in pegacorn mode nor invincible. Each
 * hit that leaves lives starts about three seconds of red-white blinking with invincibility. Death
 * is announced by position through EventsManager, and the handler on the fairy whose _fairyPos
 * matches plays the explosion, reports to PlayerInfo and hides the mesh. A hero-enter-screen event
 * restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FairyClass : MonoBehaviour
{
    public bool _isDead;
    public bool _isInvincible;
    /// <summary>
    /// Position key compared with the int carried by the fairy-death event.
    /// </summary>
    public int _fairyPos;
    private int _life = 5;
    protected Color[] colors = { Color.white, new Color(1, 0, 0, 1) };
    private tk2dSprite _sprite;
    void Start()
    {
    }

    void OnDisable()
    {
        EventsManager.onHeroEnterScreenEvent -= HandleonHeroEnterScreenEvent;
        EventsManager.onUpdateFairyIsDeadEvent -= HandleonUpdateFairyIsDeadEvent;
    }
    void OnEnable()
    {
        _isDead = false;
        _isInvincible = false;
        _sprite = GetComponent<tk2dSprite>();
        _sprite.color = Color.white;
        EventsManager.onHeroEnterScreenEvent += HandleonHeroEnterScreenEvent;
        EventsManager.onUpdateFairyIsDeadEvent += HandleonUpdateFairyIsDeadEvent;


    }

    void HandleonUpdateFairyIsDeadEvent(int pos)
    {
        if (_fairyPos == pos)
        {
            Debug.Log("fairy Is Dead " + pos);
            _isDead = true;
            GameController.PlaySound("sfxFairyExplode");
            PlayerInfo.Instance.FairyDestroyed(_fairyPos);
            EventsManager.UpdateSpawnExplotionMethod(transform.position);
            GetComponent<MeshRenderer>().enabled = false;

        }
    }
    public void GetDamage()
    {
        if (_isDead || _isInvincible)
            return;
        // Starting from 5 lives, the fifth hit reaches 0; each of the first four starts a blink
        // instead.
        _life--;
        if (_life <= 0)
        {
            _life = 0;

            _isDead = true;
            // Raises the death event with this fairy's position instead of handling death here;
            // HandleonUpdateFairyIsDeadEvent does the visible work.
            EventsManager.UpdateFairyIsDeadMethod(_fairyPos);
            return;
        }
        startInvincible();
    }
    public void startInvincible()
    {
        this.StartCoroutine(performBlinking());
    }
    IEnumerator performBlinking()
    {
        int blinkCounter = 0;
        int index = 0;
        _isInvincible = true;
        // Counts from 0 to 30, giving 31 passes of 0.1 s, about 3.1 s of invincibility. Pass 30 is
        // even, so the sprite ends on white.
        while (blinkCounter <= 30)
        {
            _sprite.color = colors[index % 2];
            index++;
            blinkCounter++;
            yield return new WaitForSeconds(0.1f);
        }
        _isInvincible = false;
        yield return new WaitForSeconds(0.1f);

    }

    void HandleonHeroEnterScreenEvent(bool value)
    {
        // Ignores the bool argument. Life, the alive flag and visibility are restored, but
        // _isInvincible is not touched.
        _life = 5;
        _isDead = false;
        GetComponent<MeshRenderer>().enabled = true;

    }

    void OnTriggerEnter2D(Collider2D obj)
    {
        if (GameController.CurrentGameState != GameController.GameState.InGame) return;
        if (_isDead || _isInvincible) return;
        switch (obj.tag)
        {
            case "Enemy2D":
                // Each tag reads a different component for its own check: on-screen for Enemy2D,
                // touched down for Meteor, and not dead for Enemy and Boss.
                if (obj.gameObject.GetComponent<EntityClass>().OnScreen && !heroClass.PegacornMode && !heroClass.IsInvincible)
                    GetDamage();
                break;
            case "Meteor":
                if (obj.gameObject.GetComponent<EnemyTypeF>().IsTouchDown && !heroClass.PegacornMode && !heroClass.IsInvincible)
                    GetDamage();
                break;
            case "Enemy":
                if (!obj.gameObject.GetComponent<EnemyClass>().IsDead() && !heroClass.PegacornMode && !heroClass.IsInvincible)
                    GetDamage();
                break;
            case "Boss":
                if (!obj.gameObject.GetComponent<BossClass>().IsDead() && !heroClass.PegacornMode && !heroClass.IsInvincible)
                    GetDamage();
                break;
        }
    }
    public bool IsDead
    {
        get
        {
            return _isDead;
        }
        set
        {
            _isDead = value;
        }
    }
}
