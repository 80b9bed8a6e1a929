/// <summary>
/// Developer shortcuts wired to debug buttons.
/// </summary>
public static class DebugTools {
	public static void DoubleCoins() {
		CurrencyController.ModifyCoin(CurrencyController.GetCoin());
	}
}
