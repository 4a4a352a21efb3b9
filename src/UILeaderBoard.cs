/*
 * Shows the UICamera child while the state is LeaderBoard and hides it in every other state.
 * Escape leads to EndGame, and the back button returns to the previous state.
 */
using UnityEngine;
using pumpkin.display;


public class UILeaderBoard : MonoBehaviour
{
    const string containerPath = "UICamera";

    private GameObject container;

    void Start()
    {
        container = transform.FindChild(containerPath).gameObject;
    }

    void OnEnable()
    {
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
    }

    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so the CurrentGameState check limits the
        // jump to EndGame to while the leaderboard is the current state.
        if (Input.GetKey(KeyCode.Escape) && GameController.CurrentGameState == GameController.GameState.LeaderBoard)
        {
            GameController.Instance.ResetEscapeKey();
            EventsManager.ChangeGameState(GameController.GameState.EndGame);
        }
    }

    #region Event Handler
    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        if (!container)
        {
            return;
        }
        switch (state)
        {
            case GameController.GameState.LeaderBoard:
                container.SetActive(true);
                break;
            default:
                container.SetActive(false);
                break;
        }
    }
    #endregion

    #region OnClick
    public void OnCLickBack()
    {
        GameController.PlaySound("sfxButton");
        EventsManager.ChangeGameState(GameController.PrevGameState);
    }
    #endregion
}
