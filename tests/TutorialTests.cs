/*
 * Plays the tutorial from new saves through scripted host commands. From the printed analytics and
 * screens it checks which step completes under which command, that a restart resumes at the saved
 * step, that skipping pays and moves on, and that the conditional hints show once. It also walks
 * TutorialState through its step ids directly. Play joins the command groups, appends quit and
 * fails on any exception or host complaint. Completions pairs each TutorialStepCompletion with the
 * last command echoed before it.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The tutorial played from a new save: every step by doing what it asks, saved progress, skip and
/// the conditional hints; and TutorialState's step order.
/// </summary>
public class TutorialTests
{
	static string Play(string save, params IEnumerable<string>[] parts)
	{
		string output = Host.Play(save, parts.SelectMany(p => p).Append("quit").ToArray());
		Assert.DoesNotContain("EXCEPTION", output);
		// host: lines report commands the host couldn't carry out, such as a click on an absent
		// object.
		Assert.DoesNotContain("host: ", output);
		return output;
	}

	/// <summary>Each step that reported its completion, with the command it came in.</summary>
	static string[] Completions(string output)
	{
		string command = "";
		var completions = new List<string>();
		foreach (string line in output.Split('\n'))
		{
			// The "> " prefix is cut, so "> tap Room1" is kept as "tap Room1".
			if (line.StartsWith("> ")) command = line.Substring(2);
			Match step = Regex.Match(line, "TutorialStepCompletion:(\\d+)");
			// Step 500 printed after that command gives "500 tap Room1"; a step printed before any
			// command gets an empty command.
			if (step.Success) completions.Add(step.Groups[1].Value + " " + command);
		}
		return completions.ToArray();
	}

	[Fact]
	public void NewGamePlaysEveryStepInOrderThenGameServicesSignIn()
	{
		string output = Play(Host.NewSave(),
			new[] { "wait 5" }, Host.Times(6, "tap Room0"), new[] { "hold Room1 3", "wait 3" },
			new[] { "click PrestigeViewButton", "wait 2", "click UpgradeButton", "wait 7", "click RoomViewButton", "wait 9" },
			// Room 1 to level 4 (taps pay the third upgrade), where the first project then starts.
			Host.Times(2, "click RoomUI1/Panel/Info/UpgradeButton").Prepend("click InfoButton"), Host.Times(6, "tap Room1"),
			new[] { "click RoomUI1/Panel/Info/UpgradeButton", "click RoomUI1/Panel/Info/StartProjectButton" }, Host.Times(15, "tap Room1"),
			new[] { "tap Mailman(Clone)", "click GamblingViewButton", "wait 2", "click Reel1/GambleButton", "wait 4", "click RoomViewButton", "wait 1",
				"click BoostWidget(Clone)", "wait 30", "click CharactersButton", "click CharacterBoostCell(Clone)/UpgradeButton",
				"click CharacterBoostPanel/CloseButton", "click RoomZoomButton", "tap Room0", "wait 5",
				"click SettingsButton", "click GameServicesButton", "screen" });

		// Steps 0 and 50 both complete in the first wait, and 100 and 200 in the hold, so a step
		// can finish in the same command as the one before it.
		Assert.Equal(new[] { "0 wait 5", "50 wait 5", "100 hold Room1 3", "200 hold Room1 3", "300 click UpgradeButton",
			"400 click RoomUI1/Panel/Info/UpgradeButton", "500 tap Room1", "600 tap Mailman(Clone)", "700 click Reel1/GambleButton",
			"800 click BoostWidget(Clone)", "900 click CharacterBoostCell(Clone)/UpgradeButton", "1000 click RoomZoomButton", "2000 tap Room0" },
			Completions(output));
		// The spin paid the fixed row's boost, which T00800 started.
		Assert.Contains("TemporaryBoostStarted:Overcharge:100", output);
		// Signed in: the game services button shows their achievements.
		Assert.Contains("> click GameServicesButton\n[Social] achievements:", output);
		// Only the output after the last screen command is searched, and once the tutorial is
		// finished nothing may remain under Canvas/Tutorial there.
		Assert.DoesNotContain("Canvas/Tutorial/", output.Substring(output.LastIndexOf("> screen")));
	}

	[Fact]
	public void QuittingMidTutorialResumesAtTheSavedStep()
	{
		string save = Host.NewSave();
		string first = Play(save, new[] { "wait 5" }, Host.Times(6, "tap Room0"), new[] { "hold Room1 3", "sleep 4" });
		string second = Play(save, new[] { "wait 5", "screen" });

		Assert.Contains("TutorialStepCompletion:200", first);
		// The first run ends after step 200, so the second must open at step 300 without
		// completing or showing an earlier step.
		Assert.DoesNotContain("TutorialStepCompletion", second);
		Assert.Contains("text Canvas/Tutorial/T00300_PrestigeLevelUpTutorialStep(Clone)/t00300_PrestigeLevelUp_", second);
		Assert.DoesNotContain("T00100", second);
	}

	[Fact]
	public void SkipGivesWhatTheStepGivesAndMovesOn()
	{
		string output = Play(Host.NewSave(), new[] { "wait 5", "screen", "click SkipButton", "screen" });
		string[] s = output.Split("> screen");

		Assert.Contains("T00100_BasicRoomMechanicsTutorialStep(Clone)/SkipButton [can press]", s[1]);
		// Half the prestige upgrade's 200.
		Assert.Equal(Host.Number(s[1], "CoinText") + 100, Host.Number(s[2], "CoinText"));
		// The completion must be reported on the line right after the skip's echo, as its direct
		// result.
		Assert.Contains("> click SkipButton\n[GameAnalytics] design: TutorialStepCompletion:100", output);
		Assert.DoesNotContain("T00100", s[2]);
		Assert.Contains("text Canvas/Tutorial/T00200_RoomOverchargeTutorialStep(Clone)/t00200_RoomOvercharge_0_FillProductivity", s[2]);
	}

	[Fact]
	public void TwoMissedPrestigeUpgradesAndTwoFailedProjectsEachShowTheirHintOnce()
	{
		const string prestigeHint = "text Canvas/Tutorial/PrestigeConditionalTutorial", projectHint = "text Canvas/Tutorial/ProjectConditionalTutorial";
		string[] leaveTwice = { "click PrestigeViewButton", "click RoomViewButton", "click PrestigeViewButton", "click RoomViewButton" };
		string[] failProject = { "click RoomUI1/Panel/Info/StartProjectButton", "wait 61" };
		// Each split chunk runs from one screen to the next. s[1]–s[4] follow the prestige hint:
		// none yet, shown on the next visit, gone after upgrading, not again after two more
		// misses. s[5]–s[8] follow the project hint: none after one fail, shown after two, gone
		// while the next runs, not again after two more.
		string[] s = Play(Host.NewSave(), new[] { "wait 5" }, Host.Times(11, "click SkipButton"), new[] { "wait 10" },
			leaveTwice, new[] { "screen", "click PrestigeViewButton", "screen", "click UpgradeButton", "screen", "wait 7", "click RoomViewButton", "wait 40" },
			leaveTwice, new[] { "click PrestigeViewButton", "screen", "click RoomViewButton", "click InfoButton" },
			Host.Times(3, "click RoomUI1/Panel/Info/UpgradeButton").Append("wait 4"), failProject, new[] { "screen" }, failProject, new[] { "screen" },
			new[] { "click RoomUI1/Panel/Info/StartProjectButton", "screen", "wait 61" }, failProject, new[] { "screen" }).Split("> screen");

		Assert.DoesNotContain(prestigeHint, s[1]);
		Assert.Contains(prestigeHint, s[2]);
		Assert.DoesNotContain(prestigeHint, s[3]);
		Assert.Contains("PrestigeRoomUI/Casino/UpgradeButton [can press]", s[4]);
		Assert.DoesNotContain(prestigeHint, s[4]);
		Assert.DoesNotContain(projectHint, s[5]);
		Assert.Contains(projectHint, s[6]);
		Assert.DoesNotContain(projectHint, s[7]);
		// s[7] spans the project started before it and the failProject after it, so both fails
		// land there.
		Assert.Equal(2, Regex.Matches(s[7], "ProjectFail:0").Count);
		Assert.DoesNotContain(projectHint, s[8]);
	}

	[Fact]
	public void TutorialStateGoesThroughTheStepsInOrderThenFinishes()
	{
		var state = new TutorialState();
		var order = new List<TutorialStepId> { state.CurrentTutorialStepId };
		while (!state.IsTutorialCompleted)
		{
			state.currentStep = (int)state.NextTutorialStepId;
			order.Add(state.CurrentTutorialStepId);
		}

		// Following NextTutorialStepId from the start must visit every enum value in declaration
		// order, ending at the finished id, which then stays the next one.
		Assert.Equal(Enum.GetValues<TutorialStepId>(), order);
		Assert.Equal(TutorialStepId.T99999_Finished, state.NextTutorialStepId);
		// A value that names no step (an older save's) finishes the tutorial.
		state.currentStep = 150;
		Assert.Equal(TutorialStepId.T99999_Finished, state.NextTutorialStepId);
	}
}
