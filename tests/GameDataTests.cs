/*
 * The first test loads the generated game data and checks table counts and each placed character's
 * room and spawn level. The second writes an unreadable data file and checks that the validator
 * asks to quit and leaves its objects inactive.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The designer's tool step and the game data file it writes.</summary>
[Collection("console")]
public class GameDataTests
{
	[Fact]
	public void ToolFileLoadsAndGivesEachCharacterItsRoomAndSpawnLevel()
	{
		GameFiles.UseNew();
		GameData gameData = new GameData();
		gameData.TryLoadFromStreamingAssets();

		Assert.Equal(4, gameData.roomDatas.Count);
		Assert.Equal(31, gameData.prestigeRoomDatas.Count);
		Assert.Equal(3, gameData.gamblingTierDatas.Length);
		// Only characters with a spawn level above 0 are checked, which the lookup at
		// spawnRoomLevel - 1 requires.
		var placed = gameData.characterDatas.Where(c => c.spawnRoomLevel > 0).ToList();
		Assert.NotEmpty(placed);
		foreach (CharacterData character in placed)
		{
			var levels = gameData.roomDatas[character.roomID].levelDatas;
			Assert.Equal(gameData.roomDatas[character.roomID].name, character.roomName);
			Assert.Contains(character.name, levels[character.spawnRoomLevel].availableCharacters);
			// The spawn level is the first level whose list contains the character.
			Assert.DoesNotContain(character.name, levels[character.spawnRoomLevel - 1].availableCharacters);
		}
	}

	[Fact]
	public void DamagedFileMakesTheValidatorQuitInsteadOfActivating()
	{
		string assets = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(assets, "Data"));
		File.WriteAllText(Path.Combine(assets, "Data", GameData.GAME_DATA_PATH), "not the game data");
		Application.streamingAssetsPath = assets;
		GameObject levelManager = null;
		Engine.RegisterScene(0, () =>
		{
			levelManager = new GameObject("LevelManager");
			// Starts inactive so the test can see whether the validator activates it.
			levelManager.SetActive(false);
			new GameObject("Validator").AddComponent<GameDataValidator>().activateOnSuccess = new[] { levelManager };
		});

		string output = Output.Of(() => { Application.LoadLevel(0); Engine.Step(); });

		Assert.Contains("Game files are corrupted", output);
		// The validator requests a quit rather than throwing.
		Assert.True(Engine.QuitRequested);
		Assert.False(levelManager.activeSelf);
	}
}
