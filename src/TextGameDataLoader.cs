/*
 * Builds the game's data objects from the text tables by way of two private readers, Lines and
 * Rows, and a few cell helpers. Expect turns a broken rule into a FormatException naming the file.
 * Rooms and characters are read in two passes: first their own file, then a levels file whose rows
 * are appended to the entries already made. Level lists in rooms and the prestige building are
 * cumulative: Changed copies the level below and applies one cell's additions and removals. The
 * gambling loader reads boosts.txt again on its own to resolve boost ids.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads the designer's tables from the plain text files of one folder (the repository's data/).
/// Each table file holds one row a line with tab-separated cells; blank lines and lines starting
/// with '#' are skipped, and list cells are comma-separated. general.txt holds key=value lines.
/// Row order is kept, and a malformed row throws FormatException naming the file.
/// </summary>
public class TextGameDataLoader : IGameDataLoader
{
	/// <summary>
	/// Folder joined to each file name in Lines; it is not checked here, so a missing folder or
	/// file fails on the first load that reads it.
	/// </summary>
	private readonly string dataDir;

	public TextGameDataLoader(string dataDir)
	{
		this.dataDir = dataDir;
	}

	public GeneralData LoadGeneralData()
	{
		GeneralData generalData = new GeneralData();
		foreach (string line in Lines("general.txt"))
		{
			// Splits at the first '=', so values may hold '=': "a=b=c" gives key "a", value "b=c".
			// Neither part is trimmed, so "speed = 2" gives key "speed ".
			int separator = line.IndexOf('=');
			// Rejects lines with no '=' (index -1) and lines with an empty key (index 0).
			Expect(0 < separator, "general.txt", line);
			generalData.data.Add(line.Substring(0, separator), line.Substring(separator + 1));
		}
		return generalData;
	}

	/// <summary>
	/// room_levels.txt lists levels from 1; levelDatas[0] is an empty placeholder. Its gfx and
	/// characters cells name what a level adds to the level below ("-name" removes one).
	/// </summary>
	public List<RoomData> LoadRoomDatas()
	{
		List<RoomData> roomDatas = new List<RoomData>();
		foreach (string[] row in Rows("rooms.txt"))
		{
			RoomData roomData = new RoomData(int.Parse(row[0]));
			// Room ids must run 0, 1, 2 in file order, because room_levels.txt rows find their
			// room by indexing this list; ids 0 then 2 fail on the second row.
			Expect(roomData.id == roomDatas.Count, "rooms.txt", row);
			roomData.name = row[1];
			// The placeholder makes levelDatas[n] the data of level n, and gives level 1 empty
			// lists to build on.
			RoomData.LevelData placeholder = new RoomData.LevelData();
			placeholder.fixCoinModifiers = new BigInteger[RoomData.ROOM_COUNT];
			placeholder.productivityModifiers = new int[RoomData.ROOM_COUNT];
			placeholder.productivity = new RoomData.LevelData.Productivity();
			placeholder.activeGFX = new List<string>();
			placeholder.availableCharacters = new List<string>();
			roomData.levelDatas = new List<RoomData.LevelData>() { placeholder };
			roomDatas.Add(roomData);
		}

		foreach (string[] row in Rows("room_levels.txt"))
		{
			// A room id out of range throws ArgumentOutOfRangeException rather than
			// FormatException. Rows of different rooms may interleave, but each room's rows must
			// come in level order, since previous is that room's last level added.
			List<RoomData.LevelData> levelDatas = roomDatas[int.Parse(row[0])].levelDatas;
			RoomData.LevelData previous = levelDatas[levelDatas.Count - 1];
			RoomData.LevelData levelData = new RoomData.LevelData();
			levelData.fixCoin = new BigInteger(row[2]);
			levelData.coinPerSecond = new BigInteger(row[3]);
			levelData.fixCoinModifiers = Names(row[4]).ConvertAll(value => new BigInteger(value)).ToArray();
			levelData.productivityModifiers = Names(row[5]).ConvertAll(int.Parse).ToArray();
			levelData.upgradeCost = new BigInteger(row[6]);
			levelData.productivity = new RoomData.LevelData.Productivity();
			levelData.productivity.targetAmount = int.Parse(row[7]);
			levelData.productivity.depletionTime = int.Parse(row[8]);
			levelData.productivity.reward = new BigInteger(row[9]);
			levelData.productivity.rewardCount = int.Parse(row[10]);
			// Example: level below {desk, lamp} with cell "plant,-lamp" gives {desk, plant}.
			levelData.activeGFX = Changed(previous.activeGFX, Cell(row, 11));
			levelData.availableCharacters = Changed(previous.availableCharacters, Cell(row, 12));
			// Runs after the parsing above, so a cell int.Parse rejects throws its own
			// FormatException without the file name.
			Expect(int.Parse(row[1]) == levelDatas.Count
				&& levelData.fixCoinModifiers.Length == RoomData.ROOM_COUNT
				&& levelData.productivityModifiers.Length == RoomData.ROOM_COUNT
				&& 0 < levelData.productivity.depletionTime, "room_levels.txt", row);
			levelDatas.Add(levelData);
		}
		return roomDatas;
	}

	public List<TemporaryBoostData> LoadTemporaryBoostDatas()
	{
		List<TemporaryBoostData> boostDatas = new List<TemporaryBoostData>();
		foreach (string[] row in Rows("boosts.txt"))
		{
			TemporaryBoostData boostData = new TemporaryBoostData();
			boostData.id = int.Parse(row[0]);
			boostData.name = row[1];
			boostData.targetParameter = Parse<BoostData.TargetParameter>(row[2]);
			boostData.percentage = int.Parse(row[3]);
			boostData.duration = int.Parse(row[4]);
			boostDatas.Add(boostData);
		}
		return boostDatas;
	}

	public List<ProjectData> LoadProjectDatas()
	{
		List<ProjectData> projectDatas = new List<ProjectData>();
		foreach (string[] row in Rows("projects.txt"))
		{
			ProjectData projectData = new ProjectData();
			projectData.id = int.Parse(row[0]);
			projectData.name = row[1];
			projectData.requirementRoomId = int.Parse(row[2]);
			projectData.requirementRoomLevel = int.Parse(row[3]);
			projectData.goalCoin = new BigInteger(row[4]);
			projectData.goalTime = int.Parse(row[5]);
			projectData.rewardPercentage = int.Parse(row[6]);
			projectData.character = row[7];
			projectDatas.Add(projectData);
		}
		return projectDatas;
	}

	/// <summary>
	/// Each gambling.txt row fills the tier's rows fromRow to toRow inclusive with one shared
	/// entry; a tier's rows must follow on from 0 without gaps.
	/// </summary>
	public List<GamblingTierData>[] LoadGamblingTierDatas()
	{
		// These boost objects are new and distinct from those any other call to
		// LoadTemporaryBoostDatas returns.
		List<TemporaryBoostData> boostDatas = LoadTemporaryBoostDatas();
		List<GamblingTierData>[] tierDatas = new List<GamblingTierData>[Enum.GetValues(typeof(GamblingTierData.Tier)).Length];
		for (int i = 0; i < tierDatas.Length; i++)
		{
			tierDatas[i] = new List<GamblingTierData>();
		}

		foreach (string[] row in Rows("gambling.txt"))
		{
			// One list per Tier member, indexed by the member's int value.
			List<GamblingTierData> tier = tierDatas[(int)Parse<GamblingTierData.Tier>(row[0])];
			int fromRow = int.Parse(row[1]);
			int toRow = int.Parse(row[2]);
			GamblingTierData tierData = new GamblingTierData();
			tierData.quality = int.Parse(row[3]);
			tierData.rewardType = Parse<GamblingTierData.RewardType>(row[4]);
			tierData.rewardValue = new BigInteger(row[5]);
			// With an empty or missing boost cell, temporaryBoost is left as constructed.
			if (Cell(row, 6) != "")
			{
				// An unknown boost id leaves temporaryBoost null, which the check below rejects
				// for a BOOST row.
				tierData.temporaryBoost = boostDatas.Find(boost => boost.id == int.Parse(row[6]));
			}
			// Example: a tier holding rows 0 to 2 needs its next row to start at 3; a row "3 5"
			// then adds the same object three times, giving 6 rows that share one instance.
			Expect(fromRow == tier.Count && fromRow <= toRow
				&& (tierData.rewardType == GamblingTierData.RewardType.BOOST) == (tierData.temporaryBoost != null), "gambling.txt", row);
			for (int i = fromRow; i <= toRow; i++)
			{
				tier.Add(tierData);
			}
		}
		return tierDatas;
	}

	/// <summary>
	/// Levels from 0; the gfx and characters cells name what a level adds to the level below
	/// ("-name" removes one).
	/// </summary>
	public List<PrestigeRoomData> LoadPrestigeRoomDatas()
	{
		List<PrestigeRoomData> prestigeRoomDatas = new List<PrestigeRoomData>();
		// Seeded with empty lists so level 0 gets exactly the names in its own cells.
		PrestigeRoomData previous = new PrestigeRoomData();
		previous.activeGFX = new List<string>();
		previous.activeCharacters = new List<string>();
		foreach (string[] row in Rows("prestige.txt"))
		{
			PrestigeRoomData prestigeRoomData = new PrestigeRoomData();
			prestigeRoomData.level = int.Parse(row[0]);
			Expect(prestigeRoomData.level == prestigeRoomDatas.Count, "prestige.txt", row);
			prestigeRoomData.upgradeCost = new BigInteger(row[1]);
			prestigeRoomData.allCoinBoostPercent = int.Parse(row[2]);
			prestigeRoomData.activeGFX = Changed(previous.activeGFX, Cell(row, 3));
			prestigeRoomData.activeCharacters = Changed(previous.activeCharacters, Cell(row, 4));
			prestigeRoomDatas.Add(prestigeRoomData);
			previous = prestigeRoomData;
		}
		return prestigeRoomDatas;
	}

	public List<TokenDeliveryData> LoadTokenDeliveryDatas()
	{
		List<TokenDeliveryData> deliveryDatas = new List<TokenDeliveryData>();
		foreach (string[] row in Rows("deliveries.txt"))
		{
			TokenDeliveryData deliveryData = new TokenDeliveryData();
			deliveryData.id = int.Parse(row[0]);
			deliveryData.deliveryType = Parse<TokenDeliveryData.DeliveryType>(row[1]);
			deliveryData.adChance = int.Parse(row[2]);
			deliveryData.tokenNumDefault = int.Parse(row[3]);
			deliveryData.tokenNumForAd = int.Parse(row[4]);
			deliveryData.cooldown = int.Parse(row[5]);
			deliveryData.duration = int.Parse(row[6]);
			deliveryDatas.Add(deliveryData);
		}
		return deliveryDatas;
	}

	/// <summary>
	/// character_levels.txt lists each character's levels from 0 (not hired) in order; the list
	/// order of characters.txt is the character id.
	/// </summary>
	public List<CharacterData> LoadCharacterDatas()
	{
		List<CharacterData> characterDatas = new List<CharacterData>();
		foreach (string[] row in Rows("characters.txt"))
		{
			CharacterData characterData = new CharacterData();
			characterData.name = row[0];
			characterData.displayName = row[1];
			characterData.gameViewType = Parse<GameViewType>(row[2]);
			characterData.description = row[3];
			characterData.levelDatas = new List<CharacterData.LevelData>();
			characterDatas.Add(characterData);
		}

		foreach (string[] row in Rows("character_levels.txt"))
		{
			// Matches the exact name and takes the first character of that name; an unknown name
			// gives null, which Expect reports before its level is read.
			CharacterData characterData = characterDatas.Find(character => character.name == row[0]);
			Expect(characterData != null && int.Parse(row[1]) == characterData.levelDatas.Count, "character_levels.txt", row);
			CharacterData.LevelData levelData = new CharacterData.LevelData();
			levelData.info = row[2];
			levelData.upgradeCost = new BigInteger(row[3]);
			levelData.boostValue = new BigInteger(row[4]);
			characterData.levelDatas.Add(levelData);
		}
		return characterDatas;
	}

	public List<AchievementData> LoadAchievementDatas()
	{
		List<AchievementData> achievementDatas = new List<AchievementData>();
		foreach (string[] row in Rows("achievements.txt"))
		{
			AchievementData achievementData = new AchievementData();
			achievementData.name = Parse<AchievementData.AchievementName>(row[0]);
			achievementData.displayName = row[1];
			achievementData.iconName = row[2];
			achievementData.requirements = Names(row[3]).ConvertAll(value => new BigInteger(value)).ToArray();
			achievementData.rewards = Names(row[4]).ConvertAll(int.Parse).ToArray();
			achievementData.description = row[5];
			// Both lists must hold exactly MAX_ACHIEVEMENT_LEVEL entries.
			Expect(achievementData.requirements.Length == AchievementData.MAX_ACHIEVEMENT_LEVEL
				&& achievementData.rewards.Length == AchievementData.MAX_ACHIEVEMENT_LEVEL, "achievements.txt", row);
			achievementDatas.Add(achievementData);
		}
		return achievementDatas;
	}

	private List<string> Lines(string fileName)
	{
		List<string> lines = new List<string>();
		foreach (string line in File.ReadAllLines(Path.Combine(dataDir, fileName)))
		{
			// Trim only tests for blank lines; kept lines stay untrimmed, and a '#' after leading
			// spaces does not mark a comment.
			if (line.Trim().Length > 0 && !line.StartsWith("#"))
			{
				lines.Add(line);
			}
		}
		return lines;
	}

	private List<string[]> Rows(string fileName)
	{
		// Empty cells between tabs are kept; a row too short for a required cell throws
		// IndexOutOfRangeException where that cell is read.
		return Lines(fileName).ConvertAll(line => line.Split('\t'));
	}

	/// <summary>
	/// Trailing empty cells may be left out of a row.
	/// </summary>
	private static string Cell(string[] row, int index)
	{
		// Unlike direct row[i] reads, the cell is trimmed.
		return index < row.Length ? row[index].Trim() : "";
	}

	private static List<string> Names(string cell)
	{
		// Blank entries are dropped: " a, ,b" gives [a, b], and an empty cell gives an empty list.
		return new List<string>(cell.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
	}

	private static List<string> Changed(List<string> previous, string cell)
	{
		List<string> names = new List<string>(previous);
		foreach (string name in Names(cell))
		{
			if (name.StartsWith("-"))
			{
				// Removes only the first matching name; a name not present is ignored.
				names.Remove(name.Substring(1));
			}
			else
			{
				names.Add(name);
			}
		}
		return names;
	}

	private static T Parse<T>(string value)
	{
		// Case-sensitive; an unknown name throws ArgumentException, while a numeric string is
		// accepted even if no member has that value.
		return (T)Enum.Parse(typeof(T), value);
	}

	/// <summary>
	/// params lets callers pass a whole row or a single line; the message rejoins cells with tabs.
	/// </summary>
	private static void Expect(bool condition, string fileName, params string[] row)
	{
		if (!condition)
		{
			throw new FormatException(fileName + ": bad row: " + string.Join("\t", row));
		}
	}
}
