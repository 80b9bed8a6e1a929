/*
 * Maps the game's achievement and leaderboard enum values to the string ids that GameServicesBase
 * passes to the social platform, using plain switches and no state.
 */
using UnityEngine;

public class AndroidGameServicesIds : IGameServicesIds {
	
	public AndroidGameServicesIds () {
		
	}

	/// <summary>
	/// Logs an error and returns string.Empty for None or any value without a case, so callers
	/// receive an empty id rather than an exception.
	/// </summary>
	public string GetAchievementId(AchievementData.AchievementName achiName){
		// Starts empty so that both error branches return it unchanged.
		string id = string.Empty;
		switch(achiName)
		{
			case AchievementData.AchievementName.UpgradeRooms:
				id = "YOUR_ACHIEVEMENT_ID_UPGRADE_ROOMS";
				break;
			case AchievementData.AchievementName.BuildCasino:
				id = "YOUR_ACHIEVEMENT_ID_BUILD_CASINO";
				break;
			case AchievementData.AchievementName.CatchFlamingo:
				id = "YOUR_ACHIEVEMENT_ID_CATCH_FLAMINGO";
				break;
			case AchievementData.AchievementName.CatchPostman:
				id = "YOUR_ACHIEVEMENT_ID_CATCH_POSTMAN";
				break;
			case AchievementData.AchievementName.CompleteProjects:
				id = "YOUR_ACHIEVEMENT_ID_COMPLETE_PROJECTS";
				break;
			case AchievementData.AchievementName.HireCharacters:
				id = "YOUR_ACHIEVEMENT_ID_HIRE_CHARACTERS";
				break;
			case AchievementData.AchievementName.OverchargeRooms:
				id = "YOUR_ACHIEVEMENT_ID_OVERCHARGE_ROOMS";
				break;
			case AchievementData.AchievementName.TapCount:
				id = "YOUR_ACHIEVEMENT_ID_TAP_COUNT";
				break;
			case AchievementData.AchievementName.UpgradeCharacters:
				id = "YOUR_ACHIEVEMENT_ID_UPGRADE_CHARACTERS";
				break;
			case AchievementData.AchievementName.UseBoosts:
				id = "YOUR_ACHIEVEMENT_ID_USE_BOOSTS";
				break;
			case AchievementData.AchievementName.UseGambling:
				id = "YOUR_ACHIEVEMENT_ID_USE_GAMBLING";
				break;
			case AchievementData.AchievementName.WinCoins:
				id = "YOUR_ACHIEVEMENT_ID_WIN_COINS";
				break;
			case AchievementData.AchievementName.None:
				Debug.LogError("GetAchievementId: invalid id: " + achiName.ToString());
				break;
			default:
				Debug.LogError("GetAchievementId: invalid id: " + achiName.ToString());
				break;
		}
		return id;
	}

	/// <summary>
	/// Only Leaderboard1 has an id; every other value falls through to string.Empty, and unlike
	/// GetAchievementId nothing is logged.
	/// </summary>
	public string GetLeaderboardId(LeaderboardName leaderboardName){
		switch (leaderboardName) {
		case LeaderboardName.Leaderboard1:
			return "YOUR_LEADERBOARD_ID_1";
		default:
			break;
		}
		return string.Empty;
	}
}
