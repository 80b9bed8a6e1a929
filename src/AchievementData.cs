/*
 * Serializable description of one achievement: its enum identity, display texts, icon name, and
 * arrays of BigInteger requirements and int rewards.
 */
using System;

[Serializable]
public class AchievementData
{
	public enum AchievementName
	{
		/// <summary>
		/// None comes first, so it is the default value of an unassigned name field.
		/// </summary>
		None,
		UpgradeRooms,
		TapCount,
		BuildCasino,
        UseBoosts,
        HireCharacters,
        UpgradeCharacters,
        UseGambling,
		CatchPostman,
		CatchFlamingo,
		CompleteProjects,
		OverchargeRooms,
		WinCoins,
	}

    public const int MAX_ACHIEVEMENT_LEVEL = 6;
    public const string NUMBER_REPLACEMENT_TOKEN = "<n>";

	public AchievementName name;
    public string displayName;
	public string description;
    public string iconName;
    public BigInteger[] requirements;
    public int[] rewards;
}
