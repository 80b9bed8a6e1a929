/*
 * On scene start, loads the game data files once into a throwaway GameData. If that succeeds, the
 * listed objects are activated. Any exception instead logs an error and shows a native alert whose
 * only button quits the app.
 */
using System;
using UnityEngine;
using TheNextFlow.UnityPlugins;

public class GameDataValidator : MonoBehaviour
{
    public GameObject[] activateOnSuccess;

    private void Start() {
		ValidateGameData();
	}

    private void ValidateGameData() {
        try {
            var gd = new GameData();
            gd.TryLoadFromStreamingAssets();
            foreach (var gameObject in activateOnSuccess) {
                gameObject.SetActive(true);
            }
        }
        catch (Exception e) {
            var text = "Game files are corrupted. Please reinstall game.";
            Debug.LogError(text, null);
            MobileNativePopups.OpenAlertDialog("Error", text, "Quit", () => { Application.Quit(); } );
        }
    }
}
