/*
 * Keeps one character's saved progress (id, upgrade level and hire flag) on top of the time
 * recording in TimeRecorderStateBase. Everything else is read from the CharacterData at index id
 * once Init has run. Level doubles as an index into levelDatas, so info, cost and boost values
 * change as level rises. Level is also turned into a luck bonus percent, where a character with 30
 * upgrades gets the full per-character share.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// Real data of custom character elements. Keeps what does player have
/// </summary>
[Serializable]
public class CharacterState : TimeRecorderStateBase
{
    public int id;
    public int level;
    public bool isHired;
	[NonSerialized]
    CharacterData characterData;

    /// <summary>
    /// 100 % more luck stat for a character currently all stats for a single character
    /// </summary>
    const float OneCharacterMaxLevelBonus = 100f / 6f;

    /// <summary>
    /// Sum 1 + 2 + ... + 30 = 465, the total for a character with 30 upgrades.
    /// </summary>
    const float AllLevelFactor = 465f;

    public CharacterState(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        this.id = (int)info.GetValue("id", typeof(int));
        this.level = (int)info.GetValue("level", typeof(int));
        this.isHired = (bool)info.GetValue("isHired", typeof(bool));
    }

    public CharacterState(int characterID) {
        this.id = characterID;
        this.level = 0;
        this.isHired = false;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("id", this.id);
        info.AddValue("level", this.level);
        info.AddValue("isHired", this.isHired);
    }

	public void Init() {
		// id is used directly as a list index, so it must match the character's position in
		// characterDatas, as GameState.Init assigns it.
		this.characterData = GameData.instance.characterDatas[this.id];
	}

    public void OnGameStateInit()
    {
        Init();
        // Runs only when a fresh game is built: a character named as any room's default starts
        // hired at level 1.
        if (!isHired && IsDefaultCharacter(characterData.name)) {
            isHired = true;
            level = 1;
        }
    }

    bool IsDefaultCharacter(string name)
    {
        return GameData.instance.generalData.Room0DefaultCharacter == name ||
                GameData.instance.generalData.Room1DefaultCharacter == name ||
                GameData.instance.generalData.Room2DefaultCharacter == name ||
                GameData.instance.generalData.Room3DefaultCharacter == name;
    }

    public string Name {
        get {
            return characterData.name;
        }
    }

    public string DisplayName
    {
        get
        {
            return characterData.displayName;
        }
    }

    public GameViewType type {
        get {
            return this.characterData.gameViewType;
        }
    }

    public string Info
    {
        get
        {
            // These getters read the entry for the current level, so level must stay within
            // 0..MaxLevel.
            return this.characterData.levelDatas[this.level].info;
        }
    }

    public BigInteger UpgradeCost { 
        get {
            return this.characterData.levelDatas[this.level].upgradeCost;
        }
    }

    public BigInteger BoostValue {
        get {
            return this.characterData.levelDatas[this.level].boostValue;
        }
    }

    public BigInteger NextLevelValue {
        get {
            // Reads one entry ahead, so it is valid only while HasNextLevel is true.
            return this.characterData.levelDatas[this.level + 1].boostValue;
        }
    }

    public string Description {
        get {
            return this.characterData.description;
        }
    }

    public bool HasNextLevel()
    {
        return this.level < this.MaxLevel;
    }

    public int MaxLevel {
        get {
            // The highest level is the last index of levelDatas.
            return this.characterData.levelDatas.Count - 1;
        }
    }

    public int RoomID {
        get {
            return this.characterData.roomID;
        }
    }

    public string RoomName
    {
        get
        {
            return this.characterData.roomName;
        }
    }

    public int SpawnRoomLevel
    {
        get
        {
            return this.characterData.spawnRoomLevel;
        }
    }

    /// <summary>
    /// Sum of each upgrade is the level's luck bonus
    /// 0 + 1 + 2 + 3 + 4 + 5 + ...
    /// </summary>
    public float GetLuckBonusPercent() {
        // The int sum divided by the float factor gives float division. Example: level 3 gives 1 +
        // 2 + 3 = 6, and 6 / 465 * 100 / 6 ≈ 0.215 percent; level 30 gives 465 and the full ≈
        // 16.67 percent.
        var bonus = 0;
        for (int i = 1; i <= level; i++) {
            bonus += i;
        }
        return (bonus / AllLevelFactor) * OneCharacterMaxLevelBonus;
    }

    public float GetNextLevelLuckBonusPercent() {
        // Returns only the share the next upgrade adds, not the new total. At level 3 this is 4 /
        // 465 * 100 / 6 ≈ 0.143 percent, the difference between the level 4 and level 3 results.
        var nextLevel = level + 1;
        return (nextLevel / AllLevelFactor) * OneCharacterMaxLevelBonus;
    }
}
