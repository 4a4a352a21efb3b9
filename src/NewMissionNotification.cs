/*
 * Shows or hides this object's mesh as a new-mission badge. On entering InGame it shows only when
 * PlayerInfo's completed-mission flag is exactly 1, and any other game state hides it. The show
 * event displays it for mode 1 and hides it for any other mode.
 */
using UnityEngine;
public class NewMissionNotification : MonoBehaviour
{
    tk2dSpriteAnimator _anim;
    MeshRenderer _ms;
    // Use this for initialization
    void Start()
    {
        _anim = GetComponent<tk2dSpriteAnimator>();
        _ms = GetComponent<MeshRenderer>();
        _ms.enabled = false;
    }
    void OnEnable()
    {
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onShowNewMissionNotificationEvent +=  HandleonShowNewMissionNotificationEvent;

    }
    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onShowNewMissionNotificationEvent -= HandleonShowNewMissionNotificationEvent;
    }

    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        // Fetched here as well, because this handler can run before Start has cached the renderer.
        _ms = GetComponent<MeshRenderer>();
        switch (state)
        {
            case GameController.GameState.InGame:
                if (PlayerInfo.Instance._gotCompleteNewMission == 1)
                    _ms.enabled = true;
                else _ms.enabled = false;
                break;
            default:
                _ms.enabled = false;
                break;
        }
    }
    void HandleonShowNewMissionNotificationEvent(int mode)
    {
        if (mode == 1)
            _ms.enabled = true;
        else _ms.enabled = false;
    }
}
