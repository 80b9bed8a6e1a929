/// <summary>
/// Where coins shown at a pickup position came from.
/// </summary>
public enum CoinSource {
	Normal,
	Productivity,
	Project
}
