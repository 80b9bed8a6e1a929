/*
 * Tracks one achievement's progress: a running Value, the current Level, and whether that level's
 * reward has been claimed. Only the name, level, value and claim flag go into the save. The
 * requirements, rewards and texts come from the matching AchievementData, which Init must look up
 * again after construction or loading, before most members can be used. Increment raises Value and
 * clears the claim flag once the current requirement is met. ClaimReward pays the current level's
 * reward and moves Level up by one.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;

[Serializable]
public class AchievementState : ISerializable
{
    /// <summary>
    /// Not saved and null until Init runs, so every member that reads it fails before then.
    /// </summary>
    [NonSerialized]
    private AchievementData achievementData;


    public AchievementState() { }

    public AchievementState(SerializationInfo info, StreamingContext context)
    {
        Name = (AchievementData.AchievementName)info.GetValue("name", typeof(AchievementData.AchievementName));
        Level = (int)info.GetValue("level", typeof(int));
        Value = (BigInteger)info.GetValue("value", typeof(BigInteger));

        IsCurrentLevelClaimed = (bool)info.GetValue("isCurrentLevelClaimed", typeof(bool));
    }

    /// <summary>
    /// Defines a fresh achievement state from its name.
    /// </summary>
    /// <param name="_name"></param>
    public AchievementState(AchievementData.AchievementName _name)
    {
        Name = _name;
        Value = new BigInteger(0);
        Level = 0;
    }

    public AchievementData.AchievementName Name { get; private set; }

    public int Level { get; private set; }

    public BigInteger Value { get; private set; }

    public bool IsCurrentLevelClaimed { get; private set; }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("name", Name);
        info.AddValue("level", Level);
        info.AddValue("value", Value);
        info.AddValue("isCurrentLevelClaimed", IsCurrentLevelClaimed);
    }

    public bool IsCompleted()
    {
        // Value is never reset between levels, so each requirement is compared against the running
        // total. At the top level this counts as completed without reading requirements, whose
        // last index used is MAX_ACHIEVEMENT_LEVEL - 1.
        return Level == AchievementData.MAX_ACHIEVEMENT_LEVEL || achievementData.requirements[Level] <= Value;
    }

    public bool IsMaxLevelCompleted()
    {
        return IsCompleted() && Level == AchievementData.MAX_ACHIEVEMENT_LEVEL;
    }

    public bool IsAtleastOneLevelClaimed()
    {
        return Level > 0;
    }

    public bool IsMaxLevelClaimed()
    {
        return Level == AchievementData.MAX_ACHIEVEMENT_LEVEL && IsCurrentLevelClaimed;
    }

    public BigInteger CurrentRequirement
    {
        get
        {
            int currentLevel = Level;
            if (currentLevel == AchievementData.MAX_ACHIEVEMENT_LEVEL)
            {
                // Level reaches MAX_ACHIEVEMENT_LEVEL after the last claim, one past the last
                // requirement index, so the final requirement keeps being shown.
                currentLevel--;
            }

            return achievementData.requirements[currentLevel];
        }
    }

    public string DisplayName
    {
        get
        {
            return achievementData.displayName;
        }
    }

    public string GetDescription()
    {
        // Example: requirement 100 and Value 30 give 70; Value 150 would give -50, which is
        // clamped to 0.
        BigInteger remaining = (BigInteger.Clamp(CurrentRequirement - Value, new BigInteger(0), CurrentRequirement));
        return achievementData.description.Replace(AchievementData.NUMBER_REPLACEMENT_TOKEN, remaining.ToStringFormatted());
    }

    public string IconName
    {
        get
        {
            return achievementData.iconName;
        }
    }

    public void Init()
    {
        achievementData = GameData.instance.achievementDatas.Find(p => p.name == Name);
    }

    public void Increment(BigInteger delta)
    {
        // At the top level nothing more is counted and no completion is logged again.
        if (IsMaxLevelCompleted()) {
            return;
        }

        Value += delta;

        if (IsCompleted()) {
            IsCurrentLevelClaimed = false;
            AnalyticsManager.LogAchievementCompletion(this);
        }
    }

    public int ClaimReward()
    {
        int reward = 0;
        if (!IsCompleted()) {
            return reward;
        }

        if (IsMaxLevelClaimed()) {
            return reward;
        }

        reward = achievementData.rewards[Level];
        Level++;

        if (Level < AchievementData.MAX_ACHIEVEMENT_LEVEL) {
            // If the running Value already meets the next requirement, the flag stays false and
            // the next claim can follow at once. At the top level it is set to true, so
            // IsMaxLevelClaimed stops further payouts.
            IsCurrentLevelClaimed = !IsCompleted();
        }
        else {
            IsCurrentLevelClaimed = true;
        }

        return reward;
    }
}
