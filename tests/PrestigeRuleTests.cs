using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The prestige building's rules: its bonus, the coins an upgrade still needs, and when the reminder fires.</summary>
[Collection("console")]
public class PrestigeRuleTests
{
	/// <summary>
	/// The prestige controller with what its Awake and these rules read; loaded again so Awake reads
	/// the playthrough anew.
	/// </summary>
	static void Load()
	{
		Engine.RegisterScene(1, () =>
		{
			GameObject game = new GameObject("Game");
			game.AddComponent<GameDataHolder>();
			game.AddComponent<GameStateHolder>();
			var ui = new GameObject("PrestigeRoomUI").AddComponent<PrestigeRoomUI>();
			ui.gameObject.AddComponent<CanvasGroup>();
			ui.tokenText = ui.gameObject.AddComponent<Text>();
			new GameObject("CharactersButton").AddComponent<BadgeNotifier>();
			new GameObject("Panel").transform.SetParent(new GameObject("CharacterBoostUI").AddComponent<CharacterBoostUI>().transform);
			game.AddComponent<CurrencyController>();
			game.AddComponent<CharacterBoostController>();
			game.AddComponent<PrestigeRoomController>();
		});
		Application.LoadLevel(1);
	}

	static GameState State { get { return GameState.instance; } }

	[Fact]
	public void BonusAddsTheWorldSaviorShareAndUpgradesNeedTheCoinsMissingAndRemindWithinItsClamp()
	{
		GameFiles.UseNew();
		Load();

		// Level bonus 50 %; each playthrough after the first adds 10 % on top of the whole.
		foreach ((int playthrough, int level, int bonus) in new[] { (1, 5, 50), (3, 5, 80), (2, 0, 10), (2, 30, 587) })
		{
			State.globalState.currentPlayThroughIndex = playthrough;
			State.prestigeRoomState.level = level;
			Load();
			Assert.Equal(bonus, PrestigeRoomController.GetAllBoostPercent());
			Assert.Equal(bonus + 100, PrestigeRoomController.GetAllBoostPercentUI());
		}
		State.globalState.currentPlayThroughIndex = 1;
		Load();

		// Level 0 costs 200, level 10 costs 53878.
		PrestigeRoomController prestige = PrestigeRoomController.instance;
		State.prestigeRoomState.level = 0;
		State.currencyState.coin = new BigInteger(50);
		Assert.Equal(new BigInteger(150), prestige.GetRequiredMoneyForPrestigeUpgrade());
		Assert.Equal(new BigInteger(130), prestige.GetRequiredMoneyForPrestigeUpgrade(90));
		State.currencyState.coin = new BigInteger(500);
		Assert.Equal(new BigInteger(0), prestige.GetRequiredMoneyForPrestigeUpgrade());
		State.prestigeRoomState.level = 10;
		Assert.Equal(new BigInteger(48490 - 500), prestige.GetRequiredMoneyForPrestigeUpgrade(90));

		// The reminder comes when coins per second reach 90 % of the cost, no sooner than 20 minutes
		// and no later than a year; none when the coins are there.
		MethodInfo remindAt = typeof(PrestigeRoomController).GetMethod("CalculateRequiredTimeForNextPrestigeLevelFromCPS", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach ((int level, int coin, double seconds) in new[] { (0, 100, 1200), (10, 0, -1), (30, 0, 365 * 24 * 3600.0), (0, 180, 0) })
		{
			State.prestigeRoomState.level = level;
			State.currencyState.coin = new BigInteger(coin);
			object[] args = { null, 90 };
			bool scheduled = (bool)remindAt.Invoke(prestige, args);
			Assert.Equal(seconds != 0, scheduled);
			if (!scheduled) continue;
			double expected = seconds > 0 ? seconds
				: double.Parse((prestige.GetRequiredMoneyForPrestigeUpgrade(90) / CharacterBoostController.GetCoinPerSecond()).ToString());
			if (seconds < 0) Assert.InRange(expected, 1201, 365 * 24 * 3600 - 1);
			Assert.InRange((((System.DateTime)args[0]) - System.DateTime.UtcNow).TotalSeconds, expected - 5, expected + 1);
		}
	}
}
