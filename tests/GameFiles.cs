using System.IO;
using UnityEngine;

/// <summary>For tests in this process: the tool step's game data from data/, and a new save folder.</summary>
public static class GameFiles
{
	public static void UseNew()
	{
		string assets = Directory.CreateTempSubdirectory().FullName;
		MakeGameData.Run(Path.Combine(AppContext.BaseDirectory, "../../../../data"), Path.Combine(assets, "Data", GameData.GAME_DATA_PATH));
		Application.streamingAssetsPath = assets;
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
	}
}
