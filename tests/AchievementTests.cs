using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Achievements: progress, the panel and its claims, game services; then AchievementState's rules.</summary>
[Collection("console")]
public class AchievementTests
{
	/// <summary>
	/// Path prefix of every printed achievement cell line; callers append a child name such as
	/// NameText or DescriptionText.
	/// </summary>
	const string Cell = "text Canvas/AchievementsUI/AchievementsPanel/Content/AchievementCell(Clone)/";

	/// <summary>
	/// The command sequence the claim tests play so that the Overcharger achievement's first level
	/// can be claimed afterwards.
	/// </summary>
	static string[] Overcharge() { return Enumerable.Repeat("tap Room0", 8).Append("hold Room1 3").ToArray(); }

	/// <summary>The part of a screen printout that shows one achievement's cell.</summary>
	static string CellOf(string screen, string name)
	{
		// If the name is not printed, start is -1 and Substring throws, so a missing cell fails
		// the test loudly rather than matching nothing.
		int start = screen.IndexOf(Cell + "NameText: " + name);
		// Searching from start + 1 skips this cell's own name line, so the slice ends at the next
		// cell's name line, or at the end of the screen for the last cell.
		int next = screen.IndexOf(Cell + "NameText: ", start + 1);
		return screen.Substring(start, (next < 0 ? screen.Length : next) - start);
	}

	[Fact]
	public void TapsRoomUpgradesAndThePrestigeBuildingCount()
	{
		string output = Host.Play(Host.NewSave(), new[] { "wait 5", "tap Room0", "tap Room0", "tap Room1" }
			.Concat(Enumerable.Repeat("click DoubleCoinsButton", 12))
			.Concat(new[] { "click InfoButton", "click RoomUI0/Panel/Info/UpgradeButton", "click PrestigeViewButton", "wait 3",
				"click Casino/UpgradeButton", "wait 8", "click AchievementsButton", "screen", "quit" }).ToArray());

		Assert.DoesNotContain("EXCEPTION", output);
		Assert.Contains(Cell + "DescriptionText: Tap rooms 97 more times", output);
		Assert.Contains(Cell + "DescriptionText: Upgrade rooms 4 more times", output);
		Assert.Contains("AchievementCompletion:BuildCasino:0", output);
		Assert.DoesNotContain(Cell + "DescriptionText: Build 1 more levels", output);
	}

	[Fact]
	public void PanelShowsTheBadgeAndClaimGivesTokensStarAndTrophy()
	{
		string output = Host.Play(Host.NewSave(), new[] { "wait 5", "screen" }.Concat(Overcharge())
			.Concat(new[] { "wait 1", "screen", "click AchievementsButton", "screen", "click ClaimButton", "wait 3", "screen", "quit" }).ToArray());

		Assert.DoesNotContain("EXCEPTION", output);
		// Skip(1) drops the text before the first "screen" command, so screens[i] holds what
		// followed the i-th screen command.
		string[] screens = output.Split("> screen").Skip(1).ToArray();
		const string badge = "text Canvas/GeneralView/AchievementsButton/Badge";
		Assert.DoesNotContain(badge, screens[0]);
		Assert.Contains("text Canvas/RoomView/TokenText: 0", screens[0]);
		Assert.Contains(badge, screens[1]);
		Assert.DoesNotContain(badge, screens[2]);
		// Splitting on the name-line prefix gives one more piece than there are matches, so
		// subtracting 1 counts the cells: 12 are expected.
		Assert.Equal(12, screens[2].Split(Cell + "NameText: ").Length - 1);
		Assert.Contains("ClaimButton [can press]", CellOf(screens[2], "Overcharger"));
		Assert.DoesNotContain("Star0", CellOf(screens[2], "Overcharger"));
		Assert.Contains("text Canvas/RoomView/TokenText: 1", screens[3]);
		Assert.Contains("text HouseCenter/Trophies/OverchargeRooms: trophy", screens[3]);
		string claimed = CellOf(screens[3], "Overcharger");
		// Claiming level 1 (requirement 1) moves the target to 10; "9 more" shows that one
		// overcharge has been counted.
		Assert.Contains("DescriptionText: Overcharge rooms 9 more times", claimed);
		Assert.Contains("Star0", claimed);
		Assert.DoesNotContain("Star1", claimed);
	}

	[Fact]
	public void AfterTheTutorialGameServicesSignInReportAndSyncAtStart()
	{
		string save = Host.NewSave();
		string first = Host.Play(save, new[] { "wait 5", "click SettingsButton", "click GameServicesButton", "click SettingsButton" }
			.Concat(Enumerable.Repeat("click SkipButton", 11)).Concat(Overcharge())
			.Concat(new[] { "click AchievementsButton", "click ClaimButton", "click SettingsButton",
				"click GameServicesButton", "wait 2", "sleep 4", "quit" }).ToArray());
		string second = Host.Play(save, "wait 1", "quit");

		Assert.DoesNotContain("EXCEPTION", first + second);
		// parts[0] covers everything before the claim, including the first game-services toggle,
		// and must hold no Social output; parts[1] holds the reports made after the claim.
		string[] parts = first.Split("> click ClaimButton");
		Assert.DoesNotContain("[Social]", parts[0]);
		Assert.Contains("[PlayGames] achievement YOUR_ACHIEVEMENT_ID_OVERCHARGE_ROOMS: 17/100", parts[1]);
		Assert.Contains("[Social] score YOUR_LEADERBOARD_ID_1: 1000", parts[1]);
		Assert.Contains("[Social] achievements: YOUR_ACHIEVEMENT_ID_OVERCHARGE_ROOMS=17", parts[1]);
		Assert.Contains("[PlayGames] achievement YOUR_ACHIEVEMENT_ID_OVERCHARGE_ROOMS: 17/100", second);
	}

	[Fact]
	public void LeaderboardScoreAddsToTheLoadedTotalAndNothingIsReportedWhenTheLoadFails()
	{
		var services = new AndroidGameServices();
		services.InitGameServicesIds();
		services.AuthenticateUser(null);
		Social.ReportScore(5000, "YOUR_LEADERBOARD_ID_1", null);
		// loadsFail is static, so the finally block resets it; otherwise later tests would see
		// every leaderboard load fail.
		UnityEngine.SocialPlatforms.Impl.Leaderboard.loadsFail = true;
		// With the load failing nothing is reported, and the kept score stays 5000; the next call
		// loads 5000 and reports 5000 + 1000 = 6000.
		try { services.AddScore(LeaderboardName.Leaderboard1, 1000); }
		finally { UnityEngine.SocialPlatforms.Impl.Leaderboard.loadsFail = false; }
		services.AddScore(LeaderboardName.Leaderboard1, 1000);
		Assert.Contains("YOUR_LEADERBOARD_ID_1=6000", Output.Of(Social.Active.ShowLeaderboardUI));
	}

	[Fact]
	public void StateCompletesClaimsLevelByLevelAndStopsAtTheMaxLevel()
	{
		GameFiles.UseNew();
		new GameObject("GameData").AddComponent<GameDataHolder>();
		// OverchargeRooms: requirements 1,10,50,150,400,1000; rewards 1,2,3,5,8,12.
		var state = new AchievementState(AchievementData.AchievementName.OverchargeRooms);
		state.Init();

		Assert.False(state.IsCompleted());
		// At value 0 no level is complete, so a claim pays nothing.
		Assert.Equal(0, state.ClaimReward());
		state.Increment(new BigInteger(10));
		Assert.True(state.IsCompleted());
		// A value of 10 completes levels 1 and 2 at once; each claim pays one level: 1, then 2.
		Assert.Equal(1, state.ClaimReward());
		Assert.True(state.IsCompleted() && !state.IsCurrentLevelClaimed);
		Assert.Equal(2, state.ClaimReward());
		Assert.False(state.IsCompleted());
		// The third requirement is 50, so 50 - 10 = 40 remain.
		Assert.Equal("Overcharge rooms 40 more times", state.GetDescription());

		state.Increment(new BigInteger(5000));
		// 5010 passes the last requirement of 1000, so the four remaining claims pay 3, 5, 8 and
		// 12.
		Assert.Equal(3 + 5 + 8 + 12, state.ClaimReward() + state.ClaimReward() + state.ClaimReward() + state.ClaimReward());
		Assert.Equal(6, state.Level);
		Assert.True(state.IsMaxLevelCompleted() && state.IsMaxLevelClaimed());
		Assert.Equal(0, state.ClaimReward());
		state.Increment(new BigInteger(1));
		// The value keeps counting past the maximum level while the requirement stays at the last
		// one, 1000.
		Assert.Equal(new BigInteger(5010), state.Value);
		Assert.Equal(new BigInteger(1000), state.CurrentRequirement);
	}
}
