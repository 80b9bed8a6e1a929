/*
 * Maps a boost target parameter to its configured display name from the general settings; three
 * parameters have names, and every other value yields "EMPTY".
 */
using UnityEngine;

public static class BoostDataExtension {

    public static string ToFriendlyString (this BoostData.TargetParameter targetParameter)
    {
        string displayName = "EMPTY";
		// Each lookup reads GameData.instance, so game data must be loaded before any name is
		// requested.
		switch (targetParameter) {
		case BoostData.TargetParameter.PRODUCTIVITY_REWARD:
			displayName = GameData.instance.generalData.ProductivityRewardBoostName;
			break;
		
		case BoostData.TargetParameter.POSITIVE_PRODUCTIVITYMODIFIER:
			displayName = GameData.instance.generalData.PositiveProductivityModifierBoostName;
			break;

		case BoostData.TargetParameter.FIXCOIN:
			displayName = GameData.instance.generalData.FixCoinBoostName;
			break;

		default:
			break;
		}
        return displayName;
    }
}
