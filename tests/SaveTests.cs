/*
 * Plays the game through Host.Play against save folders and reads the saves back, covering resume,
 * restart and damaged saves, a failed background write, playthrough bonuses, finished projects,
 * the saved network time, offline coins, the offline-cap notification and in-game time. Load
 * points Application.persistentDataPath at a folder and lets InitOrLoad read what is there.
 * SaveAsOf writes a state back with a chosen saveTime, so the next run sees that much time
 * offline. Last picks values from the printed screens for the asserts. persistentDataPath is
 * process-wide, so every helper sets it before touching files.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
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

	/// <summary>
	/// Writes the state to the save folder with an earlier saveTime, by the steps of GetAsByteArrayForSave (serialize,
	/// hash, then encrypt) without its PrepareSave, which stamps the network time of now.
	/// </summary>
	static void SaveAsOf(GameState state, string save, DateTime saveTime)
	{
		Application.persistentDataPath = save;
		// saveTime is set before serializing, so the written bytes carry it.
		state.saveTime = saveTime;
		var bytes = new MemoryStream();
		new BinaryFormatter().Serialize(bytes, state);
		File.WriteAllBytes(state.PersistenceDataPath, AesEncryptor.Encrypt(HashUtils.AddHash(bytes.ToArray())));
	}

	/// <summary>The value after the last line of output that starts so.</summary>
	static string Last(string output, string start)
	{
		// (?m) anchors ^ and $ at each line. For lines CoinText: 10 and later CoinText: 25 the
		// result is "25", and no match at all throws, failing the test.
		return Regex.Matches(output, "(?m)^" + Regex.Escape(start) + "(.*)$").Last().Groups[1].Value.Trim();
	}

	[Fact]
	public void NextStartResumesTheSaveOrRestartsOrStartsNewWhenDamaged()
	{
		string save = Host.NewSave();
		string played = Host.Play(save, "wait 60", "click SkipButton", "click InfoButton", "click RoomUI0/Panel/Info/UpgradeButton",
			"wait 1", "screen", "quit");
		string resumed = Host.Play(save, "wait 1", "screen", "quit");

		// A save that can't be read at the start, as while another program holds it, is kept for the next start.
		FileStream held = File.Open(Path.Combine(save, GameState.GAME_SAVE_PATH), FileMode.Open, FileAccess.Read, FileShare.None);
		var unread = Task.Run(() => Host.Play(save, "wait 1", "sleep 5", "wait 1", "sleep 4", "quit"));
		Thread.Sleep(3500);
		held.Dispose();
		// Result waits for that run to quit.
		Assert.DoesNotContain("EXCEPTION", unread.Result);

		GameState state = Load(save);
		Assert.Equal(2, state.roomStates[0].level);
		state.currencyState.token = 7;
		// With restartGameOnLoad set, the next start resets rooms to level 1 but keeps the 7
		// tokens and does not replay the tutorial.
		state.globalState.restartGameOnLoad = true;
		state.SaveToFile();
		string restarted = Host.Play(save, "wait 1", "screen", "quit");

		state.globalState.restartGameOnLoad = false;
		// An unmatched save version, like the three unreadable bytes below, makes the next start a
		// new game: level 1, no tokens, and the tutorial from step 0.
		state.version = 99;
		state.SaveToFile();
		string old = Host.Play(save, "wait 1", "screen", "quit");

		File.WriteAllBytes(state.PersistenceDataPath, new byte[] { 1, 2, 3 });
		string damaged = Host.Play(save, "wait 1", "screen", "quit");

		foreach (string output in new[] { played, resumed, restarted, old, damaged }) Assert.DoesNotContain("EXCEPTION", output);
		Assert.Equal(Last(played, "text Canvas/GeneralView/CurrencyUI/CoinText:"), Last(resumed, "text Canvas/GeneralView/CurrencyUI/CoinText:"));
		Assert.Contains("RoomUI0/Panel/LevelText: Level 2", resumed);
		Assert.DoesNotContain("TutorialStepCompletion", resumed);
		Assert.Contains("text Canvas/RoomView/TokenText: 7", restarted);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 1", restarted);
		Assert.DoesNotContain("TutorialStepCompletion", restarted);
		foreach (string output in new[] { old, damaged })
		{
			Assert.Contains("RoomUI0/Panel/LevelText: Level 1", output);
			Assert.Contains("text Canvas/RoomView/TokenText: 0", output);
			Assert.Contains("TutorialStepCompletion:0", output);
		}
	}

	[Fact]
	public void AFailedWriteIsTriedAgainAndAbortWritesWhatIsPending()
	{
		// The folder doesn't exist yet, so the first write fails; it is created after 4 s, and
		// Abort must still write the pending state.
		string path = Path.Combine(Host.NewSave(), "later", GameState.GAME_SAVE_PATH);
		var saveThread = new SaveThread();
		saveThread.Start();
		saveThread.Save(path, new GameState());
		Thread.Sleep(4000);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		saveThread.Abort();
		Assert.True(File.Exists(path));
	}

	[Fact]
	public void APlaythroughCountIsKeptByTheSaveWithItsBonus()
	{
		string save = Host.NewSave();
		Host.Play(save, "wait 5", "sleep 4", "quit");
		GameState state = Load(save);
		// Index 2 must show as an x1.1 casino bonus and as 1x on the world-savior text in the next
		// run.
		state.globalState.currentPlayThroughIndex = 2;
		state.SaveToFile();

		string output = Host.Play(save, "wait 1", "screen", "quit");
		Assert.Contains("Casino/BonusText: x1.1", output);
		Assert.Contains("WorldSaviorButton/WorldSaviorText: 1x", output);
	}

	[Fact]
	public void ASaveWithEveryProjectDoneOffersNoProjectAndCharactersStillUpgrade()
	{
		string save = Host.NewSave();
		Host.Play(save, "wait 5", "sleep 4", "quit");
		GameState state = Load(save);
		state.projectState = new ProjectState(39); // the last of the 40 projects is done
		state.SaveToFile();

		const string Double = "click DoubleCoinsButton";
		string output = Host.Play(save, Host.Skipped(12, "click InfoButton", "screen", Double, Double, Double, Double,
			"click CharactersButton", "click CharacterBoostCell(Clone)/UpgradeButton", "screen", "quit"));
		Assert.DoesNotContain("EXCEPTION", output);
		// A null dereference reported as a logged message rather than as an exception would still
		// show its Object reference text.
		Assert.DoesNotContain("Object reference", output);
		// The first screen still offers room 1's upgrade and the second shows the character at
		// level 2, so both work with no project left.
		Assert.Contains("RoomUI1/Panel/Info/UpgradeButton", Host.Screens(output)[0]);
		Assert.Contains("CharacterBoostCell(Clone)/LevelText: Lvl 2", Host.Screens(output)[1]);
	}

	/// <summary>
	/// Network time runs on from the sync by the game's clock, which the host simulates: after 10 minutes played it is
	/// ahead of the device clock by them, less the real seconds they took.
	/// </summary>
	[Fact]
	public void SaveTimeIsTheNetworkTime()
	{
		string save = Host.NewSave();
		// The range of 450–610 s is the 600 s played, less up to 150 s of real time for the run,
		// plus 10 s of margin.
		string output = Host.Play(save, "wait 2", "sleep 5", "wait 600", "sleep 4", "quit");

		Assert.DoesNotContain("EXCEPTION", output);
		Assert.InRange((Load(save).saveTime - DateTime.UtcNow).TotalSeconds, 450, 610);
	}

	[Fact]
	public void ComingBackAfterTwentyMinutesOffersTheOfflineCoinsUpToTheirCaps()
	{
		string save = Host.NewSave(), richer = Host.NewSave();
		Host.Play(save, "wait 5", "sleep 4", "quit");
		GameState state = Load(save);
		SaveAsOf(state, save, DateTime.UtcNow.AddMinutes(-25));
		// At prestige level 13 (upgrade 288752) its 90 % no longer caps 3 hours of coins.
		state.prestigeRoomState.level = 13;
		// Four hours back exceeds the 3-hour cap, so this offer must equal 3 hours of the shown
		// per-second income.
		SaveAsOf(state, richer, DateTime.UtcNow.AddHours(-4));

		string output = Host.Play(save, "wait 2", "sleep 5", "screen", "click OfflineCoinButton", "screen", "wait 4", "screen",
			"wait 300", "screen", "quit");
		string richerOutput = Host.Play(richer, "wait 2", "sleep 5", "screen", "click OfflineCoinButton", "screen", "quit");

		Assert.DoesNotContain("EXCEPTION", output + richerOutput);
		string[] screens = output.Split("> screen");
		Assert.Contains("button Canvas/GeneralView/OfflineCoinButton [can press]", screens[1]);
		int coins = int.Parse(Last(screens[1], "text Canvas/GeneralView/CurrencyUI/CoinText:"));
		// The offer tops the coins up to 90 % of the prestige upgrade cost: coins of 30 and a cost
		// of 400 give a cap of 360 and an offer of 330.
		int prestigeCap = int.Parse(Last(screens[1], "text Canvas/PrestigeView/PrestigeRoomUI/Casino/UpgradeCostText:")) * 90 / 100;
		Assert.Equal((prestigeCap - coins).ToString(), Last(screens[2], "text Canvas/GeneralView/OfflineCoinUIEffects/ValueEffects/ValueEffects0/Text:"));
		// Four seconds after collecting, the coins sit at the cap plus at most 50 earned since.
		Assert.InRange(int.Parse(Last(screens[3], "text Canvas/GeneralView/CurrencyUI/CoinText:")), prestigeCap, prestigeCap + 50);
		// After 300 s more, the offline button is gone and a special offer is shown.
		Assert.DoesNotContain("OfflineCoinButton", screens[4]);
		Assert.Contains("button Canvas/GeneralView/SpecialOfferUI/SpecialOfferButton [can press]", screens[4]);

		BigInteger perSecond = new BigInteger(Last(richerOutput, "text Canvas/GeneralView/CurrencyUI/CoinPerSecondText:"));
		Assert.Equal((perSecond * 3 * 3600).ToStringFormatted(), Last(richerOutput, "text Canvas/GeneralView/OfflineCoinUIEffects/ValueEffects/ValueEffects0/Text:"));
	}

	[Fact]
	public void GoingToTheBackgroundSchedulesTheOfflineCapNotification()
	{
		// The first pause schedules the cap notification; the second, after resume, cancels it and
		// schedules it anew.
		string output = Host.Play(Host.NewSave(), "wait 1", "pause", "resume", "sleep 5", "pause", "quit");

		Assert.DoesNotContain("EXCEPTION", output);
		string[] pauses = output.Split("> pause");
		Assert.Contains("Local notification scheduled: OfflineCoinCapReached at ", pauses[1]);
		Assert.Contains(": We miss you! - ", pauses[1]);
		Assert.Contains("Local notification cancelled: OfflineCoinCapReached at ", pauses[2]);
		// Parsed with the invariant culture, the fire time must fall within a minute before three
		// hours from now.
		DateTime fires = DateTime.ParseExact(Regex.Match(pauses[2], "scheduled: OfflineCoinCapReached at (.{19}): Your vault is full! - ").Groups[1].Value,
			"yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		Assert.InRange((fires - DateTime.UtcNow.AddHours(3)).TotalSeconds, -60, 1);
	}

	[Fact]
	public void InGameTimesGrowByTheSaveTimeStepsAndNeverBack()
	{
		DateTime start = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
		var state = new GameState {
			saveTime = start, characterStates = new List<CharacterState> { new CharacterState(0) },
			roomStates = new List<RoomState> { new RoomState(0) }, prestigeRoomState = new PrestigeRoomState(),
		};
		state.SyncPreviousSaveTime();
		// At 5, 2 and 4 s after start: +5 gives 5; going back adds nothing but moves the reference
		// to 2; 4 then adds 2, giving 7.
		foreach ((int second, float inGame) in new[] { (5, 5f), (2, 5f), (4, 7f) })
		{
			state.saveTime = start.AddSeconds(second);
			state.UpdateElapsedInGameTimes();
			Assert.Equal(inGame, state.characterStates[0].RecordedInGameTime);
			Assert.Equal(inGame, state.roomStates[0].RecordedInGameTime);
			Assert.Equal(inGame, state.prestigeRoomState.RecordedInGameTime);
		}
	}

	[Fact]
	public void TimeSinceWentOfflineIsZeroUntilSyncedAndNeverNegative()
	{
		GameFiles.UseNew();
		Engine.RegisterScene(1, () =>
		{
			GameObject game = new GameObject("Game");
			game.AddComponent<GameDataHolder>();
			game.AddComponent<GameStateHolder>();
			game.AddComponent<GameClient>();
		});
		Application.LoadLevel(1);

		// Before any network sync, the elapsed offline time is 0.
		Assert.Equal(0, GameState.GetElapsedTimeSinceWentToOfflineInSeconds());
		Thread.Sleep(5000);
		// Five real seconds and one step give GameClient time to sync.
		Engine.Step();
		DateTime now = GameClient.GetNetworkTime();
		Assert.True(GameClient.IsSynced());
		Assert.InRange((now - DateTime.UtcNow).TotalSeconds, -5, 5);

		GameState.instance.lastWentToOfflineSaveTime = now.AddMinutes(-25);
		Assert.Equal(1500, GameState.GetElapsedTimeSinceWentToOfflineInSeconds());
		// A time 5 minutes ahead yields 0 and is pulled back to now, so it doesn't stay in the
		// future.
		GameState.instance.lastWentToOfflineSaveTime = now.AddMinutes(5);
		Assert.Equal(0, GameState.GetElapsedTimeSinceWentToOfflineInSeconds());
		Assert.Equal(now, GameState.instance.lastWentToOfflineSaveTime);
	}
}
