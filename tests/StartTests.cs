using Xunit;

/// <summary>The start: both scenes load from a new save and the HUD shows a new game.</summary>
public class StartTests
{
	[Fact]
	public void NewGameShowsTheHudFromTheGameData()
	{
		string output = Host.Play(Host.NewSave(), "wait 5", "click InfoButton", "screen", "quit");

		Assert.DoesNotContain("EXCEPTION", output);
		Assert.Contains("text Canvas/GeneralView/CurrencyUI/CoinText: ", output);
		Assert.Contains("text Canvas/RoomView/TokenText: 0", output);
		for (int room = 0; room < 4; room++)
		{
			Assert.Contains("RoomUI" + room + "/Panel/LevelText: Level 1", output);
			Assert.Contains("RoomUI" + room + "/Panel/Info/UpgradeButton/UpgradeCostText: ", output);
		}
		Assert.Contains("RoomUI1/Panel/Info/UpgradeButton/UpgradeCostText: 40", output);
	}
}
