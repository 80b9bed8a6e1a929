/*
 * Loads scenes by way of a loading screen. LoadLevelWithLoadingScreen stores the target in a
 * static field and opens scene 0. One frame later, the LevelManager in scene 0 starts an
 * asynchronous load of that target, and Update copies the load progress into the slider while it
 * runs.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour {

	public static int LOADING_SCREEN = 0;
	public static int GAME = 1;

	/// <summary>
	/// Defaults to GAME, so an app that starts in the loading scene goes straight on to the game.
	/// </summary>
	private static int levelToLoad = GAME;

	private AsyncOperation asyncLoadingProgress;

	public UISlider loadingScreenProgressBar;

    #region Monobehaviour

    void Start() 
    {
        StartCoroutine(LoadLevelIfSet());
    }

    void Update() 
    {
        if (loadingScreenProgressBar && (asyncLoadingProgress != null)) 
        {
            loadingScreenProgressBar.value = asyncLoadingProgress.progress;
        }
    }

    #endregion

    #region Public Interface

    public static void LoadLevelWithLoadingScreen(int levelToLoadAfterLoadingScreen)
    {
        levelToLoad = levelToLoadAfterLoadingScreen;
        Application.LoadLevel(LOADING_SCREEN);
    }

    #endregion

    #region Internals

    IEnumerator LoadLevelIfSet() 
    {
        yield return null;

        if (Application.loadedLevel == LOADING_SCREEN && levelToLoad != LOADING_SCREEN)
        {
            StartCoroutine(LoadSetLevel(levelToLoad));
            // Reset so that a later Start in the loading scene does nothing unless a new target
            // has been stored.
            levelToLoad = LOADING_SCREEN;
        }
    }

    IEnumerator LoadSetLevel(int levelToLoad) 
    {
        GameObject loadingScreenProgressBarGameObject = GameObject.Find("LoadingScreenProgressBar");

        if (loadingScreenProgressBarGameObject) 
        {
            loadingScreenProgressBar = loadingScreenProgressBarGameObject.GetComponent<UISlider>();
        }

        asyncLoadingProgress = Application.LoadLevelAsync(levelToLoad);

        yield return asyncLoadingProgress;
    }

    #endregion
}
