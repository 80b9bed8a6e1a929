using System.Text.RegularExpressions;
using Xunit;

/// <summary>Characters, gambling, room life and temporary boosts, played through the host.</summary>
public class CasinoPlayTests
{
	[Fact]
	public void HiringAndUpgradingChargeCoinsAndRaiseIncomeAndLuck()
	{
		string output = Host.Play(Host.NewSave(), Host.Skipped(12, "click GamblingViewButton", "click RoomViewButton", "wait 1", "screen",
			"click CharactersButton", "click CharacterBoostCell(Clone)/UpgradeButton", "screen",
			"click DoubleCoinsButton", "click DoubleCoinsButton", "click DoubleCoinsButton", "click DoubleCoinsButton", "click DoubleCoinsButton",
			"tap CharacterLuckyLou", "click HireButton#8", "screen", "tap CharacterLuckyLou", "wait 4",
			"click SettingsButton", "click AutoZoomOnButton", "click SettingsPanel/CloseButton",
			"click CharactersButton", "click HireButton#8", "screen", "quit"));
		string[] screens = Host.Screens(output);

		Assert.DoesNotContain("EXCEPTION", output);
		Assert.Contains("CharactersButton/Badge", screens[0]);
		Assert.Equal(9, Host.Number(screens[0], "CoinPerSecondText"));
		Assert.Equal(18, Regex.Matches(screens[1], "CharacterBoostCell\\(Clone\\)/NameText").Count);
		Assert.DoesNotContain("CharactersButton/Badge", screens[1]);
		Assert.Contains("CharacterBoostCell(Clone)/LevelText: Lvl 2", screens[1]);
		Assert.InRange(Host.Number(screens[0], "CoinText") - Host.Number(screens[1], "CoinText"), 68 - 10, 68);
		Assert.Equal(10, Host.Number(screens[1], "CoinPerSecondText"));
		// Hiring a guest of the casino puts it in the casino, closes the panel, raises the luck and
		// plays the cinematic with auto zoom on; with it off the HUD stays usable.
		Assert.Single(Regex.Matches(output, "no active object CharacterLuckyLou"));
		Assert.True(output.IndexOf("no active object CharacterLuckyLou") < output.IndexOf("click HireButton#8"));
		Assert.Contains("LuckBonusText: 0.04%", screens[2]);
		Assert.Contains("CharactersButton [can't press]", screens[2]);
		Assert.DoesNotContain("CharacterBoostPanel/CloseButton", screens[2]);
		Assert.Contains("LuckBonusText: 0.07%", screens[3]);
		Assert.Contains("CharactersButton [can press]", screens[3]);
	}

	[Fact]
	public void LeverPaysTheTutorialBoostThenSpinsPayTheirRewardAndTooFewTokensOpenTheOfferThenTheShop()
	{
		string[] spin(int tier) => new[] { "click Reel" + tier + "/GambleButton", "wait 2.6", "screen", "wait 3" };
		string output = Host.Play(Host.NewSave(), Host.Skipped(7, "click GamblingViewButton", "wait 2", "screen",
			"drag Lever1 0 -200", "screen",
			"click Reel2/GambleButton", "screen", "click FreeTokensButton", "click OnceInALifePanel/CloseButton",
			"wait 1.8", "screen", "wait 0.5", "screen", "wait 1", "screen")
			.Concat(Host.Skips(5)).Concat(spin(3)).Concat(spin(1)).Concat(spin(1))
			.Concat(new[] { "click Reel2/GambleButton", "screen", "quit" }).ToArray());
		string[] screens = Host.Screens(output);
		const string sink = "GAResourceFlowTypeSink Token 1 GamblingReward:Gambling1";

		Assert.DoesNotContain("EXCEPTION", output);
		Assert.Contains("GamblingRoomUI/TokenText: 3", screens[0]);
		Assert.Contains("Jackpot1: 200", screens[0]);
		Assert.Contains("Jackpot2: 1.2K", screens[0]);
		Assert.Contains("Jackpot3: 3.2K", screens[0]);
		Assert.Contains("GamblingRoomUI/TokenText: 2", screens[1]);
		Assert.Contains("Reel1/MovingThingsPanel/SpinnerText (3): OVERCHARGE | BONUS", screens[1]);
		Assert.Contains("OnceInALifePanel/FreeTokensButton [can press]", screens[2]);
		// The reel's stop clip starts 2 s after the pull, shows the text at 0.5 s and stops at 1 s: the
		// boost is paid with the text, the token when the reel stops.
		Assert.DoesNotContain("BoostWidget", screens[3]);
		Assert.Contains("BoostWidget(Clone)/NameTextInactive: Overcharge", screens[4]);
		Assert.InRange(output.IndexOf(sink), output.IndexOf(screens[4]) + screens[4].Length, output.IndexOf(screens[5]));
		Assert.Contains("GamblingRoomUI/TokenText: 12", screens[5]);
		// After the tutorial each spin is random: whatever the reel shows is what it pays.
		foreach (var (screen, tier) in new[] { (screens[6], 3), (screens[7], 1), (screens[8], 1) })
		{
			string shown = Regex.Match(screen, "Reel" + tier + "/MovingThingsPanel/SpinnerText \\(3\\): (.*)").Groups[1].Value;
			Assert.Matches("^(BAD LUCK!|.+ \\| MONEY|.+ \\| BONUS)$", shown);
			if (shown.EndsWith("MONEY"))
				Assert.Matches("CoinRewardValues\\d/Text: " + Regex.Escape(shown.Split(' ')[0]) + "\n", screen);
			if (shown.EndsWith("BONUS"))
				Assert.Matches(new Regex("NameTextInactive: " + Regex.Escape(shown.Replace(" | BONUS", "")) + "\n", RegexOptions.IgnoreCase), screen);
		}
		Assert.Contains("InAppPanel/HeaderText", screens[9]);
		Assert.Contains("IAPMenuOpened", output);
	}

	[Fact]
	public void GuestsAndStaffLiveOnThroughTapsOverchargeAndViewChanges()
	{
		string output = Host.Play(Host.NewSave(), Host.Skipped(12, "wait 60", "tap Room1", "tap Room1", "tap Room1", "hold Room0 2",
			"click GamblingViewButton", "wait 30", "click RoomViewButton", "wait 120", "screen", "quit"));

		Assert.DoesNotContain("EXCEPTION", output);
		Assert.DoesNotContain("ERROR", output);
		Assert.Contains("CurrencyUI/CoinText", Host.Screens(output)[0]);
	}

	[Fact]
	public void BoostWidgetStartsRaisesItsTargetMergesAndComesBackAfterARestart()
	{
		string save = Host.NewSave();
		string first = Host.Play(save, Host.Skipped(7, "click GamblingViewButton", "wait 2", "click Reel1/GambleButton", "wait 4", "screen",
			"click BoostWidget(Clone)", "click RoomViewButton", "wait 1", "tap Room1", "tap Room1", "tap Room1", "tap Room1", "tap Room1", "tap Room1",
			"hold Room0 1", "screen",
			"click GamblingViewButton", "wait 2", "click Reel1/GambleButton", "wait 4", "screen", "sleep 5", "quit"));
		string second = Host.Play(save, "wait 3", "screen", "click BoostWidget(Clone)", "wait 10", "screen", "sleep 5", "quit");
		string third = Host.Play(save, "wait 3", "screen", "wait 22", "screen", "quit");
		string[] screens = Host.Screens(first).Concat(Host.Screens(second)).Concat(Host.Screens(third)).ToArray();

		Assert.DoesNotContain("EXCEPTION", first + second + third);
		Assert.Contains("BoostWidget(Clone)/NameTextInactive: Overcharge", screens[0]);
		Assert.Contains("BoostWidget(Clone)/ValueTextInactive: +100% more", screens[0]);
		Assert.Contains("TemporaryBoostStarted:Overcharge:100", first);
		// Overcharging the office pays 6 a tick; the running boost doubles it.
		Assert.Contains("BoostWidget(Clone)/NameText: Overcharge", screens[1]);
		Assert.Matches("CoinEarnTexts\\d/Text: 12\n", screens[1]);
		// A second win of the same target merges into one waiting boost, saved as it is.
		Assert.Contains("BoostWidget(Clone)/ValueTextInactive: +200% more", screens[2]);
		Assert.Contains("BoostWidget(Clone)/ValueTextInactive: +200% more", screens[3]);
		Assert.Contains("BoostWidget(Clone)/ValueText: +200% more", screens[4]);
		// Started after the restart, it keeps running after the next one and ends 30 s after its start.
		Assert.Contains("BoostWidget(Clone)/ValueText: +200% more", screens[5]);
		Assert.DoesNotContain("BoostWidget", screens[6]);
	}
}
