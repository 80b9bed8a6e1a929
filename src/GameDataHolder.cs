/*
 * Creates the game data in Awake and loads it from streaming assets; GameData.instance reads this
 * field.
 */
using UnityEngine;

public class GameDataHolder : MonoBehaviour
{
	public GameData gameData;

    void Awake()
    {
        gameData = new GameData();
        gameData.TryLoadFromStreamingAssets();
    }
    
}
