/// <summary>
/// Maps the game's achievement and leaderboard names to one platform's game service ids.
/// </summary>
public interface IGameServicesIds {
	string GetAchievementId(AchievementData.AchievementName achiName);
	string GetLeaderboardId(LeaderboardName leaderboardName);
}
