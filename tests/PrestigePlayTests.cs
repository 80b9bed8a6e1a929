/*
 * Each test runs the built host on a new save with a command script and splits the printed log at
 * each screen command. It then checks the prestige building's texts, the buttons that can be
 * pressed and the active camera at those moments. ToLevel builds the upgrade sequence, with waits
 * sized to each level's cutscene. The next-playthrough test runs the host twice on one save
 * folder, so the second run reads what the first saved.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The prestige building: upgrades and their cutscenes, the zoom cinematic, the end, the next playthrough, replays, the reminder.</summary>
[Collection("console")]
public class PrestigePlayTests
{
	/// <summary>
	/// A debug button that doubles the coins, used to afford upgrades.
	/// </summary>
	const string Double = "click DoubleCoinsButton";
	/// <summary>
	/// Start of the settings button's line. "[can't press]" marks the views as hidden during a
	/// cutscene, and "[can press]" marks them shown again.
	/// </summary>
	const string Settings = "button Canvas/GeneralView/SettingsButton ";

	/// <summary>
	/// Takes the current level: levels 0 to 15 use the Casino button and later levels use the
	/// Rocket button.
	/// </summary>
	static string Upgrade(int level) { return "click PrestigeRoomUI/" + (level < 16 ? "Casino" : "Rocket") + "/UpgradeButton"; }

	/// <summary>
	/// From the prestige view, upgrades from level 0 to the given level, each time waiting for its
	/// cutscene to end (pushing the plunger at 17).
	/// </summary>
	static string[] ToLevel(int level)
	{
		// For each level l, clicks Upgrade(l - 1) and waits 20 s at 16, 12 s past 17 and 7 s
		// otherwise. At 17 it waits 1 s, drags the plunger down 150 and waits 11 s. For example,
		// ToLevel(2) is: open the view, wait 1, Upgrade(0), wait 7, Upgrade(1), wait 7.
		return new[] { "click PrestigeViewButton", "wait 1" }.Concat(Enumerable.Range(1, level).SelectMany(l => l == 17
			? new[] { Upgrade(16), "wait 1", "drag BlastStarter 0 -150", "wait 11" }
			: new[] { Upgrade(l - 1), "wait " + (l == 16 ? 20 : l > 17 ? 12 : 7) })).ToArray();
	}

	/// <summary>
	/// s[0] is the first screen. Each part runs to the end of the log, so it also holds the
	/// commands that come after it.
	/// </summary>
	static string[] Screens(string output) { return output.Split("> screen").Skip(1).ToArray(); }

	[Fact]
	public void UpgradeChargesRaisesTheBonusAndPlaysTheLevelUpTheMeteorAndTheExplosion()
	{
		// Skip(2 + 4) drops the view opening and the first two upgrades, which the script has
		// already done by hand, so the sequence resumes at level 2.
		string output = Host.Play(Host.NewSave(), new[] { "wait 5", Double, Double, Double, Double, "click PrestigeViewButton", "wait 1", "screen",
				Upgrade(0), "screen", "wait 5", "screen", "wait 2", "screen", Upgrade(1), "wait 5", "screen", "wait 2", "screen" }
			.Concat(Enumerable.Repeat(Double, 17)).Concat(ToLevel(15).Skip(2 + 4))
			.Concat(new[] { Upgrade(15), "wait 15", "screen", "wait 5", "screen", Upgrade(16), "wait 1", "screen",
				"drag BlastStarter 0 -150", "wait 9", "screen", "wait 2", "screen", "quit" }).ToArray());

		Assert.DoesNotContain("EXCEPTION", output);
		string[] s = Screens(output);
		int coins = int.Parse(Regex.Match(s[0], "CoinText: (\\d+)").Groups[1].Value);
		Assert.Contains("Casino/LevelText: 0/30", s[0]);
		Assert.Contains("RewardText: 100 x 1.0 = <color=#fdd110>150<", s[0]);
		// The level-0 upgrade takes 200 coins.
		Assert.Contains("CoinText: " + (coins - 200) + "\n", s[1]);
		Assert.Contains("Casino/LevelText: 1/30", s[1]);
		Assert.Contains("Casino/BonusText: x1.1", s[1]);
		Assert.Contains("RewardText: 100 x 1.1 = <color=#fdd110>165<", s[1]);
		// The level-up hides the views for its 6 seconds and shows the new bonus when it stops, once.
		Assert.Contains(Settings + "[can't press]", s[1]);
		Assert.Contains("camera CutsceneCamera:", s[1]);
		Assert.DoesNotContain("RoomUI0/Panel/LevelText", s[1]);
		Assert.Contains(Settings + "[can't press]", s[2]);
		Assert.Contains(Settings + "[can press]", s[3]);
		Assert.Contains("camera Main Camera:", s[3]);
		Assert.Contains("RoomUI0/Panel/LevelText", s[3]);
		Assert.Contains("BoostValues0/Text: x1.1", s[3]);
		Assert.Contains(Settings + "[can't press]", s[4]);
		Assert.Contains(Settings + "[can press]", s[5]);
		// The new bonus shows up exactly once.
		Assert.Single(Regex.Matches(s[5], "BoostValues\\d/Text: x1.2"));
		// At 16 the meteor sighting plays first, then the level-up with the meteor shot.
		Assert.Contains(Settings + "[can't press]", s[6]);
		Assert.Contains("Rocket/LevelText: 16/30", s[7]);
		Assert.Contains(Settings + "[can press]", s[7]);
		// At 17 the plunger starts the explosion, then the level-up.
		Assert.Contains("ExplosionUI/PushText: Push the plunger!", s[8]);
		Assert.Contains(Settings + "[can't press]", s[8]);
		Assert.DoesNotContain("ExplosionUI", s[9]);
		Assert.Contains(Settings + "[can't press]", s[9]);
		Assert.Contains(Settings + "[can press]", s[10]);
		Assert.Contains("Rocket/BonusText: x3.0", s[10]);
	}

	[Fact]
	public void RoomZoomCinematicKeepsTheMainCameraAndTheRoomsTappable()
	{
		// Each string with a newline becomes two commands, a skip and a one-second wait. Three
		// room upgrades then take Room0 to level 4.
		string output = Host.Play(Host.NewSave(), new[] { "wait 5" }.Concat(Enumerable.Repeat("click SkipButton\nwait 1", 11))
			.Concat(new[] { Double, Double, Double, "click InfoButton" }).Concat(Enumerable.Repeat("click RoomUI0/Panel/Info/UpgradeButton", 3))
			.Concat(new[] { "wait 0.5", "screen", "tap Room0", "screen", "wait 4", "screen", "quit" }).ToArray());

		Assert.DoesNotContain("EXCEPTION", output);
		string[] s = Screens(output);
		// During the zoom, the views are hidden but the main camera stays active.
		Assert.Contains(Settings + "[can't press]", s[0]);
		Assert.Contains("camera Main Camera:", s[0]);
		Assert.DoesNotContain("RoomUI0/Panel/LevelText", s[0]);
		Assert.DoesNotContain("AutoZoomDisableInfoText", s[0]);
		// A tap during the zoom still pays the room.
		Assert.Contains("CoinEarnTexts0/Text: 5", s[1]);
		Assert.Contains("AutoZoomDisableInfo/AutoZoomDisableInfoText: Auto zoom can be turned off in the settings.", s[1]);
		Assert.Contains(Settings + "[can press]", s[2]);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 4", s[2]);
		Assert.DoesNotContain("AutoZoomDisableInfoText", s[2]);
	}

	[Fact]
	public void CompletionPlaysTheOutroAndEndsOnTheGameOverScreen()
	{
		string output = Host.Play(Host.NewSave(), new[] { "wait 5" }.Concat(Enumerable.Repeat(Double, 29)).Concat(ToLevel(30))
			.Concat(new[] { "screen", Upgrade(30), "wait 1", "screen", "wait 10", "screen", "click RateButton", "click QuitButton", "wait 1", "screen" }).ToArray());

		Assert.DoesNotContain("EXCEPTION", output);
		string[] s = Screens(output);
		Assert.Contains("Rocket/LevelText: 30/30", s[0]);
		Assert.Contains("OutroUI/OutroText", s[1]);
		Assert.Contains(Settings + "[can't press]", s[1]);
		Assert.DoesNotContain("GameOverScreen", s[1]);
		Assert.DoesNotContain("OutroUI", s[2]);
		Assert.Contains("GameOverScreen/RateButton [can press]", s[2]);
		Assert.Contains("GameOverScreen/QuitButton [can press]", s[2]);
		Assert.Contains("Rocket/LevelText: 30/30", s[2]);
		Assert.Contains("Application.OpenURL market://details?id=com.example.idlegame", output);
		Assert.Contains("Application.Quit", output);
		// Only three screens print, because the quit button ends the host before the last screen
		// command.
		Assert.Equal(3, s.Length);
	}

	[Fact]
	public void NextStartIsANewPlaythroughThatKeepsTokensAchievementsAndTutorialWithTheWorldSaviorBonus()
	{
		string save = Host.NewSave();
		string end = Host.Play(save, new[] { "wait 5" }.Concat(Enumerable.Repeat("click SkipButton\nwait 1", 11))
			.Concat(Enumerable.Repeat(Double, 28)).Concat(ToLevel(30)).Concat(new[] { Upgrade(30), "wait 12", "sleep 4", "click QuitButton" }).ToArray());
		// The second run uses the same save folder and reads what the first run saved.
		string next = Host.Play(save, "wait 3", "click WorldSaviorButton", "screen", "quit");

		Assert.DoesNotContain("EXCEPTION", end + next);
		Assert.Contains("Application.Quit", end);
		// The tokens earned in the first playthrough are kept.
		Assert.Contains("text Canvas/RoomView/TokenText: 3", next);
		Assert.DoesNotContain("Canvas/Tutorial/", next);
		Assert.Contains("Casino/LevelText: 0/30", next);
		Assert.Contains("Casino/BonusText: x1.1", next);
		Assert.DoesNotContain("AchievementsButton", next);
		Assert.Contains("WorldSaviorButton/WorldSaviorText: 1x", next);
		Assert.Contains("WorldSaviorUI/ReplaySuccessText: You saved the world!", next);
		Assert.Contains("AchievementCell(Clone)/ClaimButton [can press]", next);
		Assert.DoesNotContain("DescriptionText: Build 1 more levels", next);
	}

	[Fact]
	public void ReplayButtonsUnlockUpToTheLevelAndReplayTheCutscene()
	{
		string output = Host.Play(Host.NewSave(), new[] { "wait 5", "click SettingsButton", "screen", "click SettingsButton" }
			.Concat(Enumerable.Repeat(Double, 20)).Concat(ToLevel(16))
			.Concat(new[] { "click SettingsButton", "screen", "click ReplayMeteorSightingButton", "wait 7", "screen", "wait 2", "screen", "quit" }).ToArray());

		Assert.DoesNotContain("EXCEPTION", output);
		string[] s = Screens(output);
		// At level 0 both replays are locked, and reaching level 16 unlocks the meteor replay but
		// not the explosion replay.
		Assert.Contains("ReplayMeteorSightingButton [can't press]", s[0]);
		Assert.Contains("ReplayMeteorSightingButton [can press]", s[1]);
		Assert.Contains("ReplayExplosionButton [can't press]", s[1]);
		// Starting a replay closes the settings panel and hides the views until the cutscene ends.
		Assert.DoesNotContain("SettingsPanel", s[2]);
		Assert.Contains(Settings + "[can't press]", s[2]);
		Assert.Contains(Settings + "[can press]", s[3]);
	}

	[Fact]
	public void GoingToTheBackgroundShortOfTheNextUpgradeSchedulesTheReminder()
	{
		// Each pause and resume pair stands for going to the background, once with few coins and
		// once after three doublings.
		string output = Host.Play(Host.NewSave(), "wait 5", "pause", "resume", Double, Double, Double, "wait 1", "pause", "resume", "quit");

		Assert.DoesNotContain("EXCEPTION", output);
		Match reminder = Regex.Match(output, "Local notification scheduled: EnoughCoinForNextPrestigeLevel at ([0-9-]+ [0-9:]+): The Casino is waiting - ");
		Assert.True(reminder.Success);
		// The logged time is read with the invariant culture and compared with UTC now.
		System.DateTime at = System.DateTime.ParseExact(reminder.Groups[1].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		// It is scheduled between 19 and 20 minutes ahead.
		Assert.InRange((at - System.DateTime.UtcNow).TotalMinutes, 19, 20);
		// Only one of the two pauses schedules the reminder.
		Assert.Single(Regex.Matches(output, "scheduled: EnoughCoinForNextPrestigeLevel"));
	}
}
