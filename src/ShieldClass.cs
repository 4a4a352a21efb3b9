/*
 * Toggles this object's mesh as the hero's shield. The mesh is hidden on every enable and shown
 * when a ShieldItem power-up is collected. It is hidden again when the ShieldItem duration ends or
 * the game enters any state other than InGame or Pause. Events for other power-up types are
 * ignored.
 */
using UnityEngine;
public class ShieldClass : MonoBehaviour
{
    void Start()
    {
    }

    void OnEnable()
    {
        HideShield();
        EventsManager.onHeroCollectPowerUpEvent +=HandleonHeroCollectPowerUpEvent;
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onEndPowerUpDurationEvent += HandleonEndPowerUpDurationEvent;
    }

    void OnDisable()
    {
        EventsManager.onHeroCollectPowerUpEvent -=HandleonHeroCollectPowerUpEvent;
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onEndPowerUpDurationEvent -= HandleonEndPowerUpDurationEvent;
    }
    void HandleonEndPowerUpDurationEvent(int powerUpType)
    {
        switch (powerUpType)
        {

            case (int)GameController.PowerUpType.ShieldItem:
                HideShield();
                break;
        }
    }
    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            // Pause shares the InGame case, so pausing keeps the shield visible.
            case GameController.GameState.InGame:
            case GameController.GameState.Pause:
                break;
            default:
                HideShield();
                break;
        }
    }
    void HandleonHeroCollectPowerUpEvent(int powerUpType)
    {
        switch (powerUpType)
        {

            case (int)GameController.PowerUpType.ShieldItem:
                ShowShield();
                break;
        }
    }
    void ShowShield()
    {
        // GetComponent runs on every toggle because no renderer reference is cached.
        GetComponent<MeshRenderer>().enabled = true;

    }
    void HideShield()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }
}
