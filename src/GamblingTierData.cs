/*
 * Serializable gambling reward entry that pairs a quality value and a reward type with a coin
 * value and a temporary boost.
 */
using System;

[Serializable]
public class GamblingTierData
{
    public enum Tier
    {
        TIER_1,
        TIER_2,
        TIER_3
    }

    public enum RewardType
    {
        NONE,
        COIN,
        BOOST
    }

    public int quality;
    public RewardType rewardType;
    public BigInteger rewardValue;
    public TemporaryBoostData temporaryBoost;
}
