/*
 * Serializable character definition with per-level upgrade costs and boost values; roomID,
 * spawnRoomLevel and roomName are filled in by GameData.SetDerivedCharacterData after loading.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterData
{
    [Serializable]
    public class LevelData
    {
        public string info;
        public BigInteger upgradeCost;
        public BigInteger boostValue;
    }

    public string name;
    public string displayName;
    public GameViewType gameViewType;
    public string description;
    public int spawnRoomLevel;
    public int roomID;
    public string roomName;
    public List<LevelData> levelDatas;
}
