/// <summary>
/// Leaderboard names that IGameServicesIds maps to platform ids; it has one member.
/// </summary>
public enum LeaderboardName {
	Leaderboard1
}
