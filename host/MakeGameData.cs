using System.IO;

/// <summary>
/// The designer's tool step: reads the plain text tables of data/ and writes the gamedata file
/// (BinaryFormatter bytes encrypted with AesEncryptor) that GameData.TryLoadFromStreamingAssets
/// reads from StreamingAssets/Data/gamedata.
/// </summary>
public static class MakeGameData
{
	public static void Run(string dataDir, string outFile)
	{
		GameData gameData = new GameData();
		gameData.LoadWithLoader(new TextGameDataLoader(dataDir));
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outFile)));
		gameData.SaveToFile(outFile);
	}
}
