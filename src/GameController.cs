/*
 * Holds the current game view as static state and raises onGameViewChanged when TransitionToView
 * changes it. When the prestige room is completed, it sets a flag in the saved global state to
 * restart on next load and plays the outro. OnGameCompleted ends the game either by opening the
 * app page or by quitting the application.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController _instance;
    public static GameController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
            }

            return _instance;
        }
    }

    private static GameViewType _gameViewType;
    public static GameViewType gameViewType
    {
        get { return _gameViewType; }
    }

    public delegate void ChangeView();
    public static event ChangeView onGameViewChanged = delegate { };

    private void Start()
    {
        PrestigeRoomController.onPrestigeRoomCompleted += OnPrestigeRoomCompleted;
    }

    private void OnDestroy()
    {
        PrestigeRoomController.onPrestigeRoomCompleted -= OnPrestigeRoomCompleted;
    }

    /// <summary>
    /// The view is stored before the event is raised, so listeners that read gameViewType see the
    /// new value.
    /// </summary>
    public static void TransitionToView(GameViewType gameViewType)
    {
        _gameViewType = gameViewType;
        onGameViewChanged();
    }

    public void OnPrestigeRoomCompleted()
    {
        SetRestartAfterQuit();
        OutroController.PlayOutro();
    }

    private void SetRestartAfterQuit()
    {
        GameState.instance.globalState.restartGameOnLoad = true;
    }

    public static void OnGameCompleted(bool openAppPage = false)
    {
        if (openAppPage)
        {
            // Needs an OpenAppPage component on the same GameObject as the controller.
            instance.GetComponent<OpenAppPage>().Open();
        }
        else
        {
            Application.Quit();
        }
    }
}
