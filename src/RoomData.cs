using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data class to define the custom room elements.
/// </summary>
[System.Serializable]
public class RoomData
{
    /// <summary>
    /// Number of rooms defined
    /// </summary>
    public const int ROOM_COUNT = 4;
    /// <summary>
    /// Id of the room
    /// </summary>
    public int id;
    /// <summary>
    /// Name of the room
    /// </summary>
    public string name;
    /// <summary>
    /// List of level data
    /// </summary>
    public List<LevelData> levelDatas;

    /// <summary>
    /// Only the id is set here; name and level data stay empty until LoadMock or serialized data
    /// fills them.
    /// </summary>
    public RoomData(int roomId) {
        id = roomId;
    }

    /// <summary>
    /// Builds 101 levels of generated test data: index 0 is an empty placeholder, and level n lands
    /// at index n, as in the loaded data.
    /// </summary>
    public void LoadMock() {
        name = "Room " + id;
        levelDatas = new List<LevelData>();
        levelDatas.Add(new LevelData()); // level 0
        for (int level = 1; level <= 100; level++) {
            LevelData levelData = new LevelData();
            // With level 3, fixCoin is 15, coinPerSecond is 3 and upgradeCost is 9000.
            levelData.fixCoin = level * 5;
            levelData.coinPerSecond = level;

            // One entry per room, in room order; the room's own slot stays zero, so a room never
            // modifies itself.
            levelData.fixCoinModifiers = new BigInteger[ROOM_COUNT];
            for (int i = 0; i < levelData.fixCoinModifiers.Length; i++) {
                if (i != id) {
                    // Negative boosts: for level 2 against room 1 the value lies between -8 and
                    // -20, because Random.Range with ints excludes the upper bound 6.
                    levelData.fixCoinModifiers[i] = -level * (i + 1) * UnityEngine.Random.Range(2, 6);
                }
            }

            levelData.productivityModifiers = new int[ROOM_COUNT];
            for (int i = 0; i < levelData.productivityModifiers.Length; i++) {
                if (i != id) {
                    // Random.Range(1, 3) yields only 1 or 2, so for level 2 against room 3 the
                    // value is 8 or 16.
                    levelData.productivityModifiers[i] = level * (i + 1) * UnityEngine.Random.Range(1, 3);
                }
            }

            // Grows with the square of the level; level 10 costs 100000 and has a target amount of
            // 10000.
            levelData.upgradeCost = level * level * 1000;
            levelData.productivity = new LevelData.Productivity();
            levelData.productivity.targetAmount = level * level * 100;
            levelData.productivity.depletionTime = 60;
            levelData.productivity.reward = level * 100;
            levelData.productivity.rewardCount = 15;

            levelDatas.Add(levelData);
        }
    }

    /// <summary>
    /// Data class to define the custom room level elements.
    /// </summary>
    [System.Serializable]
    public class LevelData
    {
        /// <summary>
        /// Passive reward amount
        /// </summary>
        public BigInteger fixCoin;
        /// <summary>
        /// Passive reward amount per second
        /// </summary>
        public BigInteger coinPerSecond;
        /// <summary>
        /// Boost values for FixCoin target parameter for the corresponding rooms.
        /// Order corresponds to room orders
        /// </summary>
        public BigInteger[] fixCoinModifiers;
        /// <summary>
        /// Percentage boost values for Productivity target parameter for the corresponding rooms.
        /// Order corresponds to room orders
        /// </summary>
        public int[] productivityModifiers;
        /// <summary>
        /// Cost for level increase
        /// </summary>
        public BigInteger upgradeCost;
        /// <summary>
        /// Productivity data for per room level
        /// </summary>
        public Productivity productivity;
        /// <summary>
        /// Gameobject reference names to acitvate for prestiged rooms
        /// </summary>
        public List<string> activeGFX;
        /// <summary>
        /// Character reference names to acitvate for prestiged rooms
        /// </summary>
        public List<string> availableCharacters;
        /// <summary>
        /// Data class to define custom room level productivity elements.
        /// </summary>
        [System.Serializable]
        public class Productivity
        {
            /// <summary>
            /// Amount required to finish the storage
            /// </summary>
            public int targetAmount;
            /// <summary>
            /// Total time to deplate the full storage if player wont help
            /// </summary>
            public int depletionTime;
            /// <summary>
            /// Reward for the full storage
            /// </summary>
            public BigInteger reward;
            /// <summary>
            /// How many times that user should press to get full productivity amount
            /// </summary>
            public int rewardCount;
        }
    }
}
