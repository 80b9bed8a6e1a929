/*
 * These tests call the gambling reward pick, the coin payout coroutine, the reward effect pool, a
 * character's room entry and the temporary boost sums directly on a game scene that is loaded once
 * per process. Game() loads that scene only while no gambling controller exists, so every test in
 * the class shares it and its GameState. Tests that change shared state, such as gambler levels or
 * boost states, reset it when they end. Private methods are reached by reflection.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The gambling pick, the coin reward's parts and the temporary boosts' sums, called directly on the
/// game scene built in this process (no frame runs, so only Awake has been sent).
/// </summary>
[Collection("console")]
public class CasinoRuleTests
{
	/// <summary>
	/// Loads the scene at most once, because later calls return as soon as the controller instance
	/// is set. The data files and the scene registration must come before the load, and the load's
	/// console output is captured.
	/// </summary>
	static void Game()
	{
		if (GamblingRoomController.instance != null) return;
		GameFiles.UseNew();
		Engine.RegisterScene(LevelManager.GAME, GameScene.Build);
		Output.Of(() => Application.LoadLevel(LevelManager.GAME));
	}

	[Fact]
	public void GamblingPickIsTheTutorialRowThenARowPushedUpByTheLuckBoost()
	{
		Game();
		// The pick is private, so it is looked up by reflection and invoked with the tier as its
		// only argument.
		MethodInfo pick = typeof(GamblingRoomController).GetMethod("GetRandomGamblingReward", BindingFlags.NonPublic | BindingFlags.Instance);
		var gamblers = GameState.instance.characterStates.Where(c => c.type == GameViewType.GAMBLING).ToList();
		// Sets the tutorial flag and every gambler's level. Then, for each of the three tiers, it
		// spins 300 times and requires each reward to match one of rowCount rows, starting at
		// firstRow, in type, quality, value and boost.
		void Expect(bool tutorialCompleted, int gamblerLevel, int firstRow, int rowCount)
		{
			GameState.instance.globalState.isTutorialCompleted = tutorialCompleted;
			// A level above zero also marks the gambler hired, and level 0 unhires it.
			gamblers.ForEach(c => { c.level = gamblerLevel; c.isHired = gamblerLevel > 0; });
			for (int tier = 0; tier < 3; tier++)
			{
				var rows = GameData.instance.gamblingTierDatas[tier].GetRange(firstRow, rowCount);
				for (int spin = 0; spin < 300; spin++)
				{
					var reward = (GamblingRoomController.GamblingReward)pick.Invoke(GamblingRoomController.instance, new object[] { tier });
					Assert.Contains(rows, row => row.rewardType == reward.type && row.quality == reward.quality
						&& row.rewardValue == reward.value && row.temporaryBoost == reward.boost);
				}
			}
		}

		int maxLuck = gamblers.Sum(c => c.MaxLevel);
		Assert.Equal(180, maxLuck);
		// Before the tutorial is completed, the only possible pick is row 172, even with every
		// gambler at level 30.
		Expect(false, 30, 172, 1);
		// With the tutorial done and no gambler hired, picks fall in rows 1 to 179.
		Expect(true, 0, 1, 179);
		// With every gambler at level 30, the 179-row window starts at 1 + 180 = 181, so picks
		// fall in rows 181 to 359.
		Expect(true, 30, 1 + maxLuck, 179);
		Assert.Equal(GamblingTierData.RewardType.BOOST, GameData.instance.gamblingTierDatas[0][172].rewardType);
		// Resets the gamblers so that later tests on the shared scene see none hired.
		gamblers.ForEach(c => { c.level = 0; c.isHired = false; });
	}

	[Fact]
	public void CoinRewardIsPaidInSevenPartsThatAddUpToIt()
	{
		Game();
		// The first six parts are shares of the reward and the last is what remains. For 103 that
		// is 103/5 = 20 four times, 103/10 = 10 twice, and 103 - 100 = 3. For 7 it is 1, 1, 1, 1,
		// 0, 0 and 7 - 4 = 3.
		foreach (var (reward, parts) in new[] { (103, new[] { 20, 20, 20, 20, 10, 10, 3 }), (7, new[] { 1, 1, 1, 1, 0, 0, 3 }) })
		{
			IEnumerator pay = GamblingRoomController.instance.CollectCoinRewardAnimated(new BigInteger(reward));
			BigInteger before = CurrencyController.GetCoin();
			// The first step pays nothing.
			Assert.True(pay.MoveNext());
			Assert.Equal(before, CurrencyController.GetCoin());
			var paid = new List<BigInteger>();
			bool more;
			// Each later step is measured by the coin change around it, including the final
			// MoveNext that returns false, so the last part is counted too.
			do
			{
				BigInteger coin = CurrencyController.GetCoin();
				more = pay.MoveNext();
				paid.Add(CurrencyController.GetCoin() - coin);
			} while (more);
			Assert.Equal(parts.Select(p => new BigInteger(p)), paid);
			Assert.Equal(before + reward, CurrencyController.GetCoin());
		}
	}

	[Fact]
	public void CoinRewardsBeyondTheEffectPoolShowNoEffect()
	{
		Game();
		GamblingRoomUIEffects effects = UnityEngine.Object.FindObjectOfType<GamblingRoomUIEffects>();
		// Four rewards are earned with no frame between them, yet only three texts appear, so the
		// fourth shows nothing.
		for (int reward = 1; reward <= 4; reward++) effects.OnCoinRewardEarned(new BigInteger(reward));
		Assert.Equal(new[] { "1", "2", "3" }, effects.gamblingCoinRewardValueEffectPool.GetComponentsInChildren<Text>().Select(t => t.text));
	}

	[Fact]
	public void ACharacterOnlyForActionsIdlesInARoomWithoutItsInterests()
	{
		Game();
		// The character has only the ACTION behaviour and no interests. The test has no assertion
		// and passes as long as entering a room does not throw.
		CharacterAI ai = new GameObject("ActionOnly").AddComponent<CharacterAI>();
		ai.behaviourWeights = new List<CharacterAI.BehaviourWeight> { new CharacterAI.BehaviourWeight { behaviour = CharacterAI.State.ACTION, weight = 1 } };
		ai.interests = new List<CharacterAI.CharacterInterestAction>();
		ai.OnRoomEntered(UnityEngine.Object.FindObjectOfType<RoomGFX>());
		// Destroyed so that the shared scene keeps no extra character.
		UnityEngine.Object.Destroy(ai.gameObject);
	}

	[Fact]
	public void BoostAddsItsPercentOnlyOnceStartedAndMergesUpTo1000()
	{
		Game();
		var target = BoostData.TargetParameter.FIXCOIN;
		void Add(int percentage) => TemporaryBoostController.AddTemporaryBoost(new TemporaryBoostData { targetParameter = target, percentage = percentage, duration = 60 }, Vector3.zero);
		void Start() => TemporaryBoostController.instance.OnTempBoostClicked(target);
		Output.Of(() =>
		{
			Add(50);
			// A boost that has been added contributes nothing until it is clicked.
			Assert.Equal(0, TemporaryBoostController.GetBoostValueSum(target, 7));
			Start();
			// 50 % of 7 is 3.5, and the sum is 3.
			Assert.Equal(3, TemporaryBoostController.GetBoostValueSum(target, 7));
			Assert.Equal(new BigInteger(500), TemporaryBoostController.GetBoostValueSum(target, new BigInteger(1000)));
			Assert.Equal(0, TemporaryBoostController.GetBoostValueSum(BoostData.TargetParameter.PRODUCTIVITY_REWARD, 7));
			Add(100);
			// Adding to a running boost leaves the sum at 0 until it is clicked again.
			Assert.Equal(0, TemporaryBoostController.GetBoostValueSum(target, 7));
			Start();
			// The two boosts merge to 150 %, and 150 % of 7 = 10.5 gives 10.
			Assert.Equal(10, TemporaryBoostController.GetBoostValueSum(target, 7));
			Add(600);
			Add(600);
			Start();
			// 150 + 600 + 600 = 1350 is capped at 1000 %, and 1000 % of 7 gives 70.
			Assert.Equal(70, TemporaryBoostController.GetBoostValueSum(target, 7));
		});
		// Removes the boost state from the shared GameState for the other tests.
		GameState.instance.temporaryBoostStatesByTargetParameter.Remove(target);
	}
}
