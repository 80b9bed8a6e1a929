using Xunit;

/// <summary>
/// Rooms, coins and projects played from a new save. The clock is simulated, so the passive income
/// between two screens is known: 9 coins a second from the four default characters, paid at x.3 s.
/// </summary>
public class RoomPlayTests
{
	const string Start = "wait 5";

	static string[] Script(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).Append("quit").ToArray();
	}

	/// <summary>Runs the script on a new save and gives what each `screen` printed, from 1.</summary>
	static string[] Play(params object[] parts)
	{
		string output = Host.Play(Host.NewSave(), Script(parts));
		Assert.DoesNotContain("EXCEPTION", output);
		return output.Split("> screen\n").Select(s => s.Contains("\n> ") ? s.Substring(0, s.IndexOf("\n> ")) : s).ToArray();
	}

	static int Coins(string screen) { return Host.Number(screen, "CurrencyUI/CoinText"); }

	[Fact]
	public void TapPaysTheRoomAndModifiesEveryRoomThenDecaysWhenIdle()
	{
		string[] s = Play(Start, "click InfoButton", "screen", "tap Room0", "screen", "wait 4", "screen", "wait 1", "screen");

		Assert.Equal(Coins(s[1]) + 2, Coins(s[2]));
		Assert.Contains("CoinEarnTexts0/Text: 2\n", s[2]);
		// Room0 level 1 gives rooms 0..3 fix coin 0,1,-1,-1 and productivity 0,10,10,10.
		Assert.Contains("RoomUI0/Panel/Info/FixCoinText: 2\n", s[2]);
		Assert.Contains("RoomUI1/Panel/Info/FixCoinText: 4\n", s[2]);
		Assert.Contains("RoomUI2/Panel/Info/FixCoinText: 4\n", s[2]);
		Assert.Contains("RoomUI3/Panel/Info/FixCoinText: 7\n", s[2]);
		Assert.Contains("RoomUI0/Panel/ProductivityBar: 0/50\n", s[2]);
		Assert.Contains("RoomUI1/Panel/ProductivityBar: 10/50\n", s[2]);
		Assert.Contains("RoomUI3/Panel/ProductivityBar: 10/50\n", s[2]);
		// Idle for 3 s, then back by one step a second.
		Assert.Contains("RoomUI1/Panel/Info/FixCoinText: 3\n", s[3]);
		Assert.Contains("RoomUI2/Panel/Info/FixCoinText: 5\n", s[3]);
		Assert.Contains("RoomUI1/Panel/ProductivityBar: 9/50\n", s[3]);
		Assert.Contains("RoomUI1/Panel/ProductivityBar: 8/50\n", s[4]);
	}

	[Fact]
	public void HoldingAFullRoomPaysTheOverchargeWhileProductivityDrains()
	{
		string[] s = Play(Start, Host.Times(5, "tap Room1"), "screen", "hold Room0 2", "screen",
			Host.Times(5, "tap Room1"), "hold Room0 0.5", "screen", "wait 1", "screen");

		Assert.Contains("RoomUI0/Panel/ProductivityBar: 50/50\n", s[1]);
		Assert.Contains("RoomUI0/Panel/ProductivityBar: 0/50\n", s[2]);
		// The tap's 2, ten parts of 6, and two seconds of passive income.
		Assert.Equal(Coins(s[1]) + 2 + 10 * 6 + 2 * 9, Coins(s[2]));
		// Lifted after a few parts: the rest stays in the bar.
		int left = Host.Number(s[3], "RoomUI0/Panel/ProductivityBar");
		Assert.InRange(left, 1, 49);
		Assert.Equal(left, Host.Number(s[4], "RoomUI0/Panel/ProductivityBar"));
	}

	[Fact]
	public void UpgradeChargesRaisesTheLevelUntilTheMaxLevel()
	{
		const string upgrade = "click RoomUI0/Panel/Info/UpgradeButton";
		string[] s = Play(Start, "click InfoButton", "screen", "click RoomUI0/Panel", "screen", Host.Times(18, "click DoubleCoinsButton"),
			"wait 0.5", upgrade, "wait 1.4", "screen", Host.Times(27, upgrade), "screen");

		Assert.Contains("button Canvas/RoomView/RoomUI3/Panel/Info/UpgradeButton [can't press]", s[1]);
		Assert.Contains("RoomUI0/Panel/Info/UpgradeButton/UpgradeCostText: 20\n", s[1]);
		Assert.Equal(Coins(s[1]) - 20, Coins(s[2]));
		Assert.Contains("RoomUI0/Panel/LevelText: Level 2\n", s[2]);
		Assert.Contains("RoomUI0/Panel/Info/FixCoinText: 3\n", s[2]);
		Assert.Contains("RoomUI0/Panel/Info/UpgradeButton/UpgradeCostText: 29\n", s[2]);
		Assert.Contains("RoomLevelUpEffect0/Text: LEVEL UP!", s[2]);
		// A level-up while the effect shrinks (1 s to 1.3 s after the first) makes it grow back and
		// stay another second.
		Assert.Contains("RoomUI0/Panel/LevelText: Level 3\n", s[3]);
		Assert.Contains("RoomLevelUpEffect0/Text: LEVEL UP!", s[3]);
		Assert.Contains("RoomUI0/Panel/LevelText: Level 30\n", s[4]);
		Assert.Contains("RoomUI0/Panel/Info/MaxLevelText: MAX LEVEL", s[4]);
		Assert.Contains("button Canvas/RoomView/RoomUI0/Panel/Info/UpgradeButton [can't press]", s[4]);
	}

	[Fact]
	public void PassiveIncomeArrivesEachSecondAndTheRateCountsRecentTaps()
	{
		string[] s = Play(Start, "screen", "wait 3", "screen", "tap Room3", "screen", "wait 2", "screen");

		int rate = Host.Number(s[1], "CoinPerSecondText");
		Assert.Equal(9, rate);
		Assert.Equal(Coins(s[1]) + 3 * rate, Coins(s[2]));
		Assert.Equal(Coins(s[2]) + 8, Coins(s[3]));
		Assert.Equal(rate + 8, Host.Number(s[3], "CoinPerSecondText"));
		Assert.Equal(rate, Host.Number(s[4], "CoinPerSecondText"));
	}

	[Fact]
	public void ProjectCompletesWithItsRewardThenTwoFailsShowTheHint()
	{
		string[] s = Play(Start, Host.Times(11, "click SkipButton"), "click InfoButton", "screen", "wait 6",
			Host.Times(3, "click RoomUI1/Panel/Info/UpgradeButton"), "wait 4", "click RoomUI1/Panel", "wait 1", "screen",
			Host.Times(14, "tap Room1"), "screen", "tap Room1", "screen",
			Host.Times(2, "click RoomUI0/Panel/Info/UpgradeButton"), "click RoomUI0/Panel/Info/StartProjectButton", "wait 61", "screen",
			"click RoomUI0/Panel/Info/StartProjectButton", "wait 61", "screen");

		Assert.Contains("ProjectUI/Inactive/RequirementText: NEXT PROJECT IN Garage LVL 4\n", s[1]);
		Assert.DoesNotContain("StartProjectButton", s[1]);
		Assert.Contains("ProjectUI/Active/NameText: Change the oil\n", s[2]);
		Assert.Contains("ProjectUI/Active/RemainingTimeText: 5", s[2]);
		Assert.Contains("RoomUI1/Panel/Info/StartProjectButton [can't press]", s[2]);
		// The taps went to the project, then the goal 100 paid 100 * 150 / 100.
		Assert.True(Coins(s[3]) - Coins(s[2]) < 14 * 7);
		Assert.Equal(Coins(s[3]) + 150, Coins(s[4]));
		Assert.Contains("ProjectUI/Inactive/NameText: Fix the coffee machine\n", s[4]);
		Assert.Contains("RoomUI1/Panel/Info/UpgradeButton/UpgradeCostText: 122\n", s[4]);
		Assert.Contains("RoomUI0/Panel/Info/StartProjectButton [can press]", s[5]);
		Assert.DoesNotContain("ProjectConditionalTutorial", s[5]);
		Assert.Contains("text Canvas/Tutorial/ProjectConditionalTutorial: ", s[6]);
	}

	[Fact]
	public void DebugButtonDoublesTheCoins()
	{
		string[] s = Play(Start, "screen", "click DoubleCoinsButton", "screen");

		Assert.Equal(2 * Coins(s[1]), Coins(s[2]));
	}
}
