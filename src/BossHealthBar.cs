/*
 * Boss health bar that starts hidden and reacts only to EventsManager events. Show and hide reset
 * the gauge to full. Update scales the "gauge" clip's width to health divided by max. Any game
 * state other than in-game or pause hides the renderer. Subscriptions are tied to enable and
 * disable, so a disabled bar misses every event sent while it is off.
 */
using UnityEngine;
using pumpkin.display;

public class BossHealthBar : MonoBehaviour
{
    private MovieClipBehaviour  _mv;
    private MeshRenderer        _mr;
    private MovieClip           _healthBarGaugeMv;

    private void Start()
    {
        _mv = GetComponent<MovieClipBehaviour>();
        _mr = GetComponent<MeshRenderer>();
        // Stays hidden until a show event arrives.
        _mr.enabled = false;

        _healthBarGaugeMv = _mv.movieClip.getChildByName<pumpkin.display.MovieClip>("gauge");
    }

    private void OnEnable()
    {
        // Fetched here too: the show and hide handlers subscribed below can run before Start.
        _mr = GetComponent<MeshRenderer>();
        EventsManager.onBossEncounterEvent       += HandleonBossEncounterEvent;
        EventsManager.onChangeGameStateEvent     += HandleonChangeGameStateEvent;
        EventsManager.onUpdateBossHealthBarEvent += HandleonUpdateBossHealthBarEvent;
        EventsManager.onHideBossHealthBarEvent   += HandleonHideBossHealthBarEvent;
        EventsManager.onShowBossHealthBarEvent   += HandleonShowBossHealthBarEvent;
    }
    
    private void OnDisable()
    {
        EventsManager.onBossEncounterEvent       -= HandleonBossEncounterEvent;
        EventsManager.onChangeGameStateEvent     -= HandleonChangeGameStateEvent;
        EventsManager.onUpdateBossHealthBarEvent -= HandleonUpdateBossHealthBarEvent;
        EventsManager.onHideBossHealthBarEvent   -= HandleonHideBossHealthBarEvent;
        EventsManager.onShowBossHealthBarEvent   -= HandleonShowBossHealthBarEvent;
    }
    private void HandleonHideBossHealthBarEvent()
    {
        _mr.enabled = false;
        ResetHealthBar();
    }
    
    private void HandleonShowBossHealthBarEvent()
    {
        ResetHealthBar();
        _mr.enabled = true;
    }
    
    private void HandleonUpdateBossHealthBarEvent(float health, float maxHealth)
    {
        // For example, 1500 of 2000 gives 0.75. A lethal hit can send negative health, which is
        // clamped to an empty gauge.
        float scaleX = health / maxHealth;
        if (scaleX <= 0) scaleX = 0;
        // The gauge is fetched in Start, so an update that arrives earlier is skipped rather than
        // failing.
        if (_healthBarGaugeMv != null) _healthBarGaugeMv.scaleX = scaleX;
    }
    
    private void ResetHealthBar()
    {
        if (_healthBarGaugeMv != null) _healthBarGaugeMv.scaleX = 1;
    }
    
    private void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.InGame:
            case GameController.GameState.Pause:
                
            break;
            
            default:
                _mr = GetComponent<MeshRenderer>();
                _mr.enabled = false;
            break;
        }
    }
    
    private void HandleonBossEncounterEvent( int type )
    {
    }

    private void Update()
    {
    }
}
