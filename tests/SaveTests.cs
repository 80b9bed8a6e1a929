using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Saves, network time, offline earnings and local notifications.</summary>
[Collection("console")]
public class SaveTests
{
	/// <summary>The game's save in that folder, read with the game's own load code.</summary>
	static GameState Load(string save)
	{
		Application.persistentDataPath = save;
		GameState state = new GameState();
		state.InitOrLoad();
		return state;
	}

	static string Line(string output, string start) { return Regex.Matches(output, "(?m)^" + Regex.Escape(start) + ".*$").Last().Value; }

	[Fact]
	public void NextStartResumesTheSaveOrRestartsOrStartsNewWhenDamaged()
	{
		string save = Host.NewSave();
		string played = Host.Play(save, "wait 60", "click SkipButton", "click InfoButton", "click RoomUI0/Panel/Info/UpgradeButton",
			"wait 1", "screen", "sleep 4", "quit");
		string resumed = Host.Play(save, "wait 1", "screen", "quit");

		GameState state = Load(save);
		state.currencyState.token = 7;
		state.globalState.restartGameOnLoad = true;
		state.SaveToFile();
		string restarted = Host.Play(save, "wait 1", "screen", "quit");

		File.WriteAllBytes(state.PersistenceDataPath, new byte[] { 1, 2, 3 });
		string damaged = Host.Play(save, "wait 1", "screen", "quit");

		foreach (string output in new[] { played, resumed, restarted, damaged }) Assert.DoesNotContain("EXCEPTION", output);
		string coins = Line(played, "text Canvas/GeneralView/CurrencyUI/CoinText: ");
		Assert.Contains(coins, resumed);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 2", resumed);
		Assert.DoesNotContain("TutorialStepCompletion", resumed);
		Assert.Contains("text Canvas/RoomView/TokenText: 7", restarted);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 1", restarted);
		Assert.DoesNotContain("TutorialStepCompletion", restarted);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 1", damaged);
		Assert.Contains("text Canvas/RoomView/TokenText: 0", damaged);
		Assert.Contains("TutorialStepCompletion:0", damaged);
	}
}
