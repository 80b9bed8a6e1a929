/*
 * Holds one room's saved progress and derives its level-dependent economy values. The id, level,
 * both hired-character lists and the base class's recorded times go through ISerializable. The
 * modifiers, productivity and roomData are rebuilt each run, so Init must be called after
 * constructing or deserializing and before any getter that reads roomData.levelDatas[level]. Many
 * getters take the level's base value and add the temporary-boost sum for one target parameter.
 * The coin getters then add a prestige boost computed on that boosted amount.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class RoomState : TimeRecorderStateBase, ISerializable
{
    public int id;
    public int level;
    public List<string> hiredCharacters;
    public List<string> newHiredCharacters;

    /// <summary>
    /// Not saved; Init resets both modifiers to zero.
    /// </summary>
    [NonSerialized]
    public BigInteger fixCoinModifier;
    [NonSerialized]
    public BigInteger fixCoinModifierDepletionStart;
    /// <summary>
    /// Not saved and not set in this class, so it is zero after deserializing.
    /// </summary>
    [NonSerialized]
    public int productivity;

    [NonSerialized]
    RoomData roomData;

    #region Serialization
    public RoomState() {}
    /// <summary>
    /// The base constructor restores the recorded times first. The keys read here must match the
    /// ones written in GetObjectData.
    /// </summary>
    public RoomState(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        id                   = (int)info.GetValue("id", typeof(int));
        level                = (int)info.GetValue("level", typeof(int));
        hiredCharacters      = (List<string>)info.GetValue("hiredCharacters", typeof(List<string>));
        newHiredCharacters   = (List<string>)info.GetValue("newHiredCharacters", typeof(List<string>));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("id", id);
        info.AddValue("level", level);
        info.AddValue("hiredCharacters", hiredCharacters);
        info.AddValue("newHiredCharacters", newHiredCharacters);
    }
    #endregion

    /// <summary>
    /// A new room starts at level 1. GetNewActiveGFXs reads levelDatas[level - 1], so level must
    /// stay at 1 or above.
    /// </summary>
    public RoomState(int roomId)
    {
        id = roomId;
        level = 1;
        hiredCharacters = new List<string>();
        newHiredCharacters = new List<string>();
    }

    public string DisplayName
    {
        get { return this.roomData.name; }
    }

    public void Init()
    {
        fixCoinModifier = new BigInteger(0L);
        fixCoinModifierDepletionStart = new BigInteger(0L);
        // Looks up this room's static data by id; every level-based getter below depends on it.
        roomData = GameData.instance.roomDatas[id];
    }

    public void OnGameStateInit()
    {
        // Adds with no duplicate check, so this must run once per new game state. Room ids outside
        // 0 to 3 add an empty string.
        hiredCharacters.Add(GetDefaultCharacterByRoomId(id));
    }

    private string GetDefaultCharacterByRoomId(int roomId)
    {
        switch (roomId)
        {
            case 0:
                return GameData.instance.generalData.Room0DefaultCharacter;
            case 1:
                return GameData.instance.generalData.Room1DefaultCharacter;
            case 2:
                return GameData.instance.generalData.Room2DefaultCharacter;
            case 3:
                return GameData.instance.generalData.Room3DefaultCharacter;
        }
        return string.Empty;
    }

    #region Boosting

    private int GetBoostValueSum(BoostData.TargetParameter targetParameter, int baseValue)
    {
        return TemporaryBoostController.GetBoostValueSum(targetParameter, baseValue);
    }

    private BigInteger GetBoostValueSum(BoostData.TargetParameter targetParameter, BigInteger baseValue)
    {
        return TemporaryBoostController.GetBoostValueSum(targetParameter, baseValue);
    }

    #endregion

    #region FixCoin

    public BigInteger GetFixCoinBase()
    {
        // level indexes levelDatas directly, so valid levels run from 0 to Count - 1 (see
        // HasNextLevel).
        return roomData.levelDatas[level].fixCoin;
    }

    public BigInteger GetFixCoin()
    {
        // Example: a base of 100 and a modifier of 20 give 120. If the FIXCOIN boost sum for 120
        // is 12, the prestige boost is then taken on 132 and added.
        BigInteger fixCoin = GetFixCoinBase() + fixCoinModifier;
        fixCoin += GetBoostValueSum(BoostData.TargetParameter.FIXCOIN, fixCoin);
        fixCoin += PrestigeRoomController.GetBoostValue(fixCoin);
        return fixCoin;
    }

    #endregion

    #region CoinPerSecond

    public BigInteger GetCoinPerSecond()
    {
        BigInteger coinPerSecond = roomData.levelDatas[level].coinPerSecond;

        BigInteger boostedCoinPerSecond = coinPerSecond + GetBoostValueSum(BoostData.TargetParameter.COINPERSECOND, coinPerSecond);
        // Prestige is computed on the already boosted rate, so the two boosts stack rather than
        // both applying to the base.
        boostedCoinPerSecond += PrestigeRoomController.GetBoostValue(boostedCoinPerSecond);
        return boostedCoinPerSecond;
    }

    #endregion

    #region Productivity

    public BigInteger GetBoostedFixCoinDelta(BigInteger fixCoinDelta)
    {
        // Once productivity sits exactly at the boosted target, every delta is suppressed to zero.
        if (productivity == GetProductivityTargetAmount())
        {
            return 0;
        }

        if (fixCoinDelta < 0)
        {
            // Negative deltas get the NEGATIVE_FIXCOINMODIFIER sum added. The cap below keeps a
            // boost from turning a loss into a gain: for example, -50 with a sum of +70 gives 20,
            // which is returned as 0.
            BigInteger negativeBoostedFixCoinDelta = fixCoinDelta + GetBoostValueSum(BoostData.TargetParameter.NEGATIVE_FIXCOINMODIFIER, fixCoinDelta);

            if (0 < negativeBoostedFixCoinDelta) negativeBoostedFixCoinDelta = 0;

            return negativeBoostedFixCoinDelta;
        }
        else
        {
            // Positive deltas are not capped.
            return fixCoinDelta + GetBoostValueSum(BoostData.TargetParameter.POSITIVE_FIXCOINMODIFIER, fixCoinDelta);
        }
    }

    public int GetBoostedProductivityDelta(int productivityDelta)
    {
        if (productivity == GetProductivityTargetAmount())
        {
            return 0;
        }

        if (productivityDelta < 0)
        {
            int negativeBoostedProductivityDelta = productivityDelta + GetBoostValueSum(BoostData.TargetParameter.NEGATIVE_PRODUCTIVITYMODIFIER, productivityDelta);

            // The clamp keeps the result between the raw delta and zero. With a delta of -10: a
            // sum of -5 gives -15, clamped to -10; a sum of +4 gives -6; a sum of +15 gives 5,
            // clamped to 0.
            return Mathf.Clamp(negativeBoostedProductivityDelta, productivityDelta, 0);
        }
        else
        {
            return productivityDelta + GetBoostValueSum(BoostData.TargetParameter.POSITIVE_PRODUCTIVITYMODIFIER, productivityDelta);
        }
    }

    #endregion

    #region Upgrade

    public BigInteger[] GetFixCoinModifiers()
    {
        return roomData.levelDatas[level].fixCoinModifiers;
    }

    public int[] GetProductivityModifiers()
    {
        return roomData.levelDatas[level].productivityModifiers;
    }

    public BigInteger GetUpgradeCost()
    {
        return roomData.levelDatas[level].upgradeCost;
    }

    public int GetProductivityTargetAmount()
    {
        int productivityTargetAmount = roomData.levelDatas[level].productivity.targetAmount;

        int boostedProductivityTargetAmount = productivityTargetAmount + GetBoostValueSum(BoostData.TargetParameter.PRODUCTIVITY_TARGETAMOUNT, productivityTargetAmount);

        // Clamping between 0 and the value itself only floors the target at zero. Example: a base
        // of 10 with a boost sum of -15 gives 0.
        return Mathf.Clamp(boostedProductivityTargetAmount, 0, boostedProductivityTargetAmount);
    }

    public int GetProductivityDepletionTime()
    {
        int productivityDepletionTime = roomData.levelDatas[level].productivity.depletionTime;

        // Not clamped. GetDepletionPerSecondFor divides by this value, so it must not reach zero.
        return productivityDepletionTime + GetBoostValueSum(BoostData.TargetParameter.PRODUCTIVITY_DEPLETIONTIME, productivityDepletionTime);
    }

    public BigInteger GetProductivityReward()
    {
        BigInteger reward = roomData.levelDatas[level].productivity.reward;

        BigInteger boostedReward = reward + GetBoostValueSum(BoostData.TargetParameter.PRODUCTIVITY_REWARD, reward);
        boostedReward += PrestigeRoomController.GetBoostValue(boostedReward);
        return boostedReward;
    }

    public int GetProductivityRewardCount()
    {
        int productivityRewardCount = roomData.levelDatas[level].productivity.rewardCount;

        return productivityRewardCount + GetBoostValueSum(BoostData.TargetParameter.PRODUCTIVITY_REWARDCOUNT, productivityRewardCount);
    }

    #endregion

    #region GFX

    public List<string> GetActiveGFX()
    {
        return roomData.levelDatas[level].activeGFX;
    }

    public List<string> GetNewActiveGFXs()
    {
        // Keeps the current level's GFX names that the previous level lacks; at level 1 the
        // comparison is with levelDatas[0].
        return GetActiveGFX().FindAll(gfx => !roomData.levelDatas[level - 1].activeGFX.Contains(gfx));
    }
    #endregion

    #region FixCoinDepletion

    public BigInteger GetFixCoinModifierDepletionPerSecond()
    {
        // The fix-coin rate spreads the magnitude of the modifier at the start of depletion over
        // the productivity depletion time.
        return GetDepletionPerSecondFor(BigInteger.Abs(fixCoinModifierDepletionStart));
    }

    #endregion

    #region ProductivityDepletion

    public int GetProductivityDepletionPerSecond()
    {
        return GetDepletionPerSecondFor(this.GetProductivityTargetAmount());
    }

    #endregion

    private int GetDepletionPerSecondFor(int maxValue)
    {
        // targetAmount / depletionTime, modulo to take care of remainder
        int depletionTime = GetProductivityDepletionTime();
        // Rounds up. Example: maxValue 100 over a depletion time of 30 gives 3 plus 1 for the
        // remainder, so 4 per second, and depletion finishes within the time. A maxValue of 0
        // gives 0.
        return (maxValue / depletionTime) + (0 < maxValue % depletionTime ? 1 : 0);
    }

    private BigInteger GetDepletionPerSecondFor(BigInteger maxValue)
    {
        // targetAmount / depletionTime, modulo to take care of remainder
        BigInteger depletionTime = GetProductivityDepletionTime();
        // Same rounding in BigInteger. The caller passes an absolute value, so the remainder test
        // sees a value that is not negative.
        return (maxValue / depletionTime) + (0 < maxValue % depletionTime ? 1 : 0);
    }

    public List<string> GetAvailableCharacters()
    {
        return roomData.levelDatas[level].availableCharacters;
    }

    public void HireCharacter(string characterName)
    {
        // Both lists receive the name with no duplicate check. newHiredCharacters keeps
        // accumulating until ClearNewHiredCharacters runs.
        hiredCharacters.Add(characterName);
        newHiredCharacters.Add(characterName);
    }

    public void ClearNewHiredCharacters()
    {
        newHiredCharacters.Clear();
    }

    public bool HasNextLevel()
    {
        // True while level + 1 is still a valid index. Example: with 5 entries, levels 0 to 3 can
        // advance and level 4 is the last.
        return level < (roomData.levelDatas.Count - 1);
    }
}
