/*
 * Keeps the prestige room's saved level and tutorial flag, plus the time recording of its base
 * class. It reads the matching PrestigeRoomData entry by level once Init has pointed it at
 * GameData's list. Besides the current entry's cost, graphics, characters and coin boost, it
 * compares the current entry with the one below to tell which graphics and characters were
 * switched off or newly switched on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Real data of custom prestige room elements. Keeps what does player have
/// </summary>
[Serializable]
public class PrestigeRoomState : TimeRecorderStateBase
{
    public int level;
    public bool isConditionalTutorialCompleted;
    [NonSerialized]
    List<PrestigeRoomData> prestigeRoomDatas;
	
    public PrestigeRoomState() { }

    public PrestigeRoomState(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        this.level = (int)info.GetValue("level", typeof(int));
        this.isConditionalTutorialCompleted = (bool)info.GetValue("isConditionalTutorialCompleted", typeof(bool));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("level", this.level);
        info.AddValue("isConditionalTutorialCompleted", this.isConditionalTutorialCompleted);
    }

    public BigInteger UpgradeCost
    {
        get
        {
            return prestigeRoomDatas[this.level].upgradeCost;
        }
    }

    public List<string> ActiveGFX
    {
        get
        {
            return prestigeRoomDatas[this.level].activeGFX;
        }
    }

    public List<string> ActiveCharacters
    {
        get
        {
            return prestigeRoomDatas[this.level].activeCharacters;
        }
    }

    public List<string> GetDeactivatedGFXs()
    {
        if (level == 0) {
            return new List<string>();
        }

        // Returns names active at level - 1 but not at level. Example: previous {a, b} and current
        // {b, c} give {a}, and GetNewActiveGFXs gives {c}.
        return prestigeRoomDatas[level - 1].activeGFX.FindAll(gfx => !ActiveGFX.Contains(gfx));
    }

    public List<string> GetNewActiveGFXs()
    {
        if (level == 0) {
            // At level 0 every active name counts as new; the data's own list is returned, not a
            // copy.
            return ActiveGFX;
        }

        return ActiveGFX.FindAll(gfx => !prestigeRoomDatas[level - 1].activeGFX.Contains(gfx));
    }

    public List<string> GetDeactivatedCharacters()
    {
        if (level == 0)
        {
            return new List<string>();
        }

        return prestigeRoomDatas[level - 1].activeCharacters.FindAll(ch => !ActiveCharacters.Contains(ch));
    }

    public List<string> GetNewActiveCharacters()
    {
        if (level == 0)
        {
            return ActiveCharacters;
        }

        // Returns characters active now but not at the level below, matched by name.
        return ActiveCharacters.FindAll(ch => !prestigeRoomDatas[level - 1].activeCharacters.Contains(ch));
    }

    public int PrestigeLevelBoostPercent {
        get {
            return prestigeRoomDatas[this.level].allCoinBoostPercent;
        }
    }

    public int LevelCount {
        get {
            return prestigeRoomDatas.Count;
        }
    }

    public void Init() {
        this.prestigeRoomDatas = GameData.instance.prestigeRoomDatas;
    }

    public bool HasMoreUpgrade() {
        return level < prestigeRoomDatas.Count;
    }
}
