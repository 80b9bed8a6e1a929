/*
 * Shows one game-view panel at a time next to an always-present general panel. A view change
 * closes all popups and swaps currentView for the panel listed for the new view type. Cutscene
 * start and stop events hide the general and current panels behind the cutscene panel and restore
 * them afterwards. Subscriptions made in Start are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [System.Serializable]
    public class GameViewUI
    {
        public GameViewType gameViewType;
        public AnimatedUIView animatedUIView;
    }

    public List<GameViewUI> gameViewUIs;

    public AnimatedUIView generalView;
    public AnimatedUIView currentView;
    public AnimatedUIView cutsceneView;

    private void Start()
    {
        GameController.onGameViewChanged += OnGameViewChanged;

        CutsceneController.onIngameControlledCutsceneStarted += OnCutsceneStarted;
        CutsceneController.onCutsceneStarted += OnCutsceneStarted;
        CutsceneController.onIngameControlledCutsceneStopped += OnCutSceneStopped;
        CutsceneController.onCutsceneStopped += OnCutSceneStopped;

        generalView.Show();

        ShowView(currentView);

        cutsceneView.Hide();
    }

    private void OnDestroy()
    {
        GameController.onGameViewChanged -= OnGameViewChanged;

        CutsceneController.onIngameControlledCutsceneStarted -= OnCutsceneStarted;
        CutsceneController.onCutsceneStarted -= OnCutsceneStarted;
        CutsceneController.onIngameControlledCutsceneStopped -= OnCutSceneStopped;
        CutsceneController.onCutsceneStopped -= OnCutSceneStopped;
    }

    public void OnGameViewChanged()
    {
        Popup.CloseAllPopups();

        // Find returns null when no entry matches, so every view type that can be reached here
        // needs an entry in gameViewUIs.
        ShowView(gameViewUIs.Find(gvui => gvui.gameViewType == GameController.gameViewType).animatedUIView);
    }

    private void ShowView(AnimatedUIView view)
    {
        // On the call from Start, currentView already holds the panel assigned in the inspector,
        // so that panel is hidden and then shown again.
        if (currentView)
        {
            currentView.Hide();
        }

        currentView = view;
        currentView.Show();
    }

    public void OnCutsceneStarted()
    {
        generalView.Hide();
        currentView.Hide();
        cutsceneView.Show();
    }

    /// <summary>
    /// Restores whichever view is current at this moment, which may be one switched to during the
    /// cutscene.
    /// </summary>
    public void OnCutSceneStopped()
    {
        cutsceneView.Hide();
        generalView.Show();
        currentView.Show();
    }
}
