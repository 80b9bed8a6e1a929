/*
 * Checks RoomState's boosted deltas and depletion rates, RoomElements' fade, and ProjectState's
 * current and next project against the game data. Each test starts from a freshly loaded scene
 * with no boosts. Boost changes what a room's getters read by writing into the shared
 * GameState.instance boost dictionary, so tests that add boosts clear it again.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// RoomState's and ProjectState's rules, on the game data and a scene holding only the game state
/// and the temporary boosts they read.
/// </summary>
[Collection("console")]
public class RoomRuleTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this load and clear run before every one of
	/// them.
	/// </summary>
	public RoomRuleTests()
	{
		GameFiles.UseNew();
		Engine.RegisterScene(0, () =>
		{
			GameObject game = new GameObject("Game");
			game.AddComponent<GameDataHolder>();
			game.AddComponent<GameStateHolder>();
			game.AddComponent<TemporaryBoostUI>();
			game.AddComponent<TemporaryBoostController>();
		});
		Assert.DoesNotContain("EXCEPTION", Output.Of(() => Application.LoadLevel(0)));
		GameState.instance.temporaryBoostStatesByTargetParameter.Clear();
	}

	/// <summary>Room 0 at level 1: fix coin 2, productivity target 50 depleted over 61 s.</summary>
	static RoomState Room()
	{
		RoomState room = new RoomState(0);
		room.Init();
		return room;
	}

	static void Boost(BoostData.TargetParameter target, int percentage)
	{
		TemporaryBoostState boost = new TemporaryBoostState(target, percentage, 60f);
		boost.StartEffect();
		// Keyed by target, a later Boost replaces an earlier one on the same target instead of
		// stacking with it.
		GameState.instance.temporaryBoostStatesByTargetParameter[target] = boost;
	}

	[Fact]
	public void BoostedDeltasSoftenLossesWithoutFlippingThemAndNoneApplyWhenFull()
	{
		RoomState room = Room();
		Assert.Equal(new BigInteger(10), room.GetBoostedFixCoinDelta(10));
		Assert.Equal(-10, room.GetBoostedProductivityDelta(-10));

		// With +50 % and +100 %, gains of 10 become 15 and 20; with -40 %, losses of 10 shrink to
		// 6.
		Boost(BoostData.TargetParameter.POSITIVE_FIXCOINMODIFIER, 50);
		Boost(BoostData.TargetParameter.POSITIVE_PRODUCTIVITYMODIFIER, 100);
		Boost(BoostData.TargetParameter.NEGATIVE_FIXCOINMODIFIER, -40);
		Boost(BoostData.TargetParameter.NEGATIVE_PRODUCTIVITYMODIFIER, -40);
		Assert.Equal(new BigInteger(15), room.GetBoostedFixCoinDelta(10));
		Assert.Equal(20, room.GetBoostedProductivityDelta(10));
		Assert.Equal(new BigInteger(-6), room.GetBoostedFixCoinDelta(-10));
		Assert.Equal(-6, room.GetBoostedProductivityDelta(-10));

		// -150 % would turn a loss of 10 into a gain of 5, so both deltas stop at 0 instead.
		Boost(BoostData.TargetParameter.NEGATIVE_FIXCOINMODIFIER, -150);
		Boost(BoostData.TargetParameter.NEGATIVE_PRODUCTIVITYMODIFIER, -150);
		Assert.Equal(new BigInteger(0), room.GetBoostedFixCoinDelta(-10));
		Assert.Equal(0, room.GetBoostedProductivityDelta(-10));

		// A boost that would deepen a loss deepens the coin's but not the productivity's.
		Boost(BoostData.TargetParameter.NEGATIVE_FIXCOINMODIFIER, 50);
		Boost(BoostData.TargetParameter.NEGATIVE_PRODUCTIVITYMODIFIER, 50);
		Assert.Equal(new BigInteger(-15), room.GetBoostedFixCoinDelta(-10));
		Assert.Equal(-10, room.GetBoostedProductivityDelta(-10));

		// At its productivity target the room is full, and neither delta applies whatever the
		// boosts.
		room.productivity = room.GetProductivityTargetAmount();
		Assert.Equal(new BigInteger(0), room.GetBoostedFixCoinDelta(10));
		Assert.Equal(0, room.GetBoostedProductivityDelta(-10));
		GameState.instance.temporaryBoostStatesByTargetParameter.Clear();
	}

	[Fact]
	public void DepletionPerSecondRoundsUpSoAllIsGoneWithinTheDepletionTime()
	{
		RoomState room = Room();
		// A target of 50 over 61 s is under 1 a second, so it is rounded up to 1.
		Assert.Equal(61, room.GetProductivityDepletionTime());
		Assert.Equal(1, room.GetProductivityDepletionPerSecond());
		// +144 % raises the target to 122, which is exactly 2 a second over 61 s.
		Boost(BoostData.TargetParameter.PRODUCTIVITY_TARGETAMOUNT, 144);
		Assert.Equal(2, room.GetProductivityDepletionPerSecond());
		GameState.instance.temporaryBoostStatesByTargetParameter.Clear();

		// The rate uses the magnitude of the start: 122/61 is exactly 2, 123/61 is just over 2 and
		// rounds up to 3, and 0 depletes nothing.
		room.fixCoinModifierDepletionStart = new BigInteger(-122);
		Assert.Equal(new BigInteger(2), room.GetFixCoinModifierDepletionPerSecond());
		room.fixCoinModifierDepletionStart = new BigInteger(123);
		Assert.Equal(new BigInteger(3), room.GetFixCoinModifierDepletionPerSecond());
		room.fixCoinModifierDepletionStart = new BigInteger(0);
		Assert.Equal(new BigInteger(0), room.GetFixCoinModifierDepletionPerSecond());
	}

	[Fact]
	public void AnElementFadedOutThenInStaysOn()
	{
		RoomElements elements = new GameObject("RoomElements").AddComponent<RoomElements>();
		GameObject element = new GameObject("Element");
		element.AddComponent<SpriteRenderer>();
		element.transform.SetParent(elements.transform);
		// Advancing a second lets the 0.5 s fade to 0 finish, which leaves the element inactive;
		// fading back to 1 must reactivate it.
		elements.FadeChildrenToTargetAlpha(0.5f, 0);
		Engine.Advance(1);
		Assert.False(element.activeSelf);
		elements.FadeChildrenToTargetAlpha(0.5f, 1);
		Engine.Advance(1);
		Assert.True(element.activeSelf);
	}

	[Fact]
	public void CurrentProjectFollowsTheLastCompletedAndNextFollowsIt()
	{
		List<ProjectData> projects = GameData.instance.projectDatas;
		// -1 means nothing is completed, so the first project is current.
		ProjectState state = new ProjectState(-1);
		state.Init();
		Assert.Same(projects[0], state.CurrentProjectData);
		Assert.Same(projects[1], state.NextProject);

		state.LastCompletedProject = projects.Count - 2;
		Assert.Same(projects[projects.Count - 1], state.CurrentProjectData);
		Assert.Null(state.NextProject);

		// With every project done, both properties are null, and callers must handle that.
		state.LastCompletedProject = projects.Count - 1;
		Assert.Null(state.CurrentProjectData);
		Assert.Null(state.NextProject);
	}
}
