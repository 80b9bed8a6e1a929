using System.Collections;
using UnityEngine;

public class GameStateHolder : MonoBehaviour
{
    public GameState gameState;
    bool shouldUpdateInGameTimes = false;

    SaveThread saveThread;

	void Awake()
	{
		// Loading happens in Awake so other scripts can read the state in their Start.
		gameState = new GameState();
		gameState.InitOrLoad();
        shouldUpdateInGameTimes = false;
	}

    void Start()
    {
        saveThread = new SaveThread();
        saveThread.Start();
        StartCoroutine(SavePerSecond());
    }

    void OnApplicationQuit()
    {
        // The pending saves are written, and a write in progress finishes, before the app quits.
        saveThread.Abort();
    }

    void OnApplicationPause(bool isPaused)
    {
        // After a pause the first tick only resyncs, so the time spent away is not added as
        // in-game time.
        shouldUpdateInGameTimes = false;
    }

    IEnumerator SavePerSecond()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // Saves every second, unless the save on disk could not be read; the state object is
            // handed to the save thread as is.
            if (!gameState.didFailToReadSave)
                saveThread.Save(gameState.PersistenceDataPath, gameState);

            if (shouldUpdateInGameTimes)
            {
                gameState.UpdateElapsedInGameTimes();   
            }
            else
            {
                // The first tick after start or resume sets the baseline, and later ticks add the
                // elapsed time.
                gameState.SyncPreviousSaveTime();
                shouldUpdateInGameTimes = true;
            }
        }
    }
}
