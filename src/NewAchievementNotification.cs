using UnityEngine;
public class NewAchievementNotification : MonoBehaviour
{
    tk2dSpriteAnimator _anim;
    MeshRenderer _ms;
    // Use this for initialization
    void Start()
    {
        _anim = GetComponent<tk2dSpriteAnimator>();
        _ms = GetComponent<MeshRenderer>();
        // The badge stays hidden until a state change or show event turns it on.
        _ms.enabled = false;
    }
    void OnEnable()
    {
        // Fetched here too: a handler subscribed below can run before Start.
        _ms = GetComponent<MeshRenderer>();
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onShowNewAchievementNotificationEvent +=  HandleonShowNewAchievementNotificationEvent;

    }
    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onShowNewAchievementNotificationEvent -= HandleonShowNewAchievementNotificationEvent;
    }

    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            // The badge shows only on the title screen and only when the flag is exactly 1. Every
            // other state hides it.
            case GameController.GameState.TitleScreen:
                if (PlayerInfo.Instance._gotNewAchievement == 1)
                    _ms.enabled = true;
                else _ms.enabled = false;
                break;
            default:
                _ms.enabled = false;
                break;
        }
    }
    void HandleonShowNewAchievementNotificationEvent(int mode)
    {
        // Only mode 1 shows the badge; any other value hides it.
        if (mode == 1)
            _ms.enabled = true;
        else _ms.enabled = false;
    }
}
