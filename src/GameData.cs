/*
 * Holds every static game configuration table behind a lazily found singleton. Tables come either
 * from an IGameDataLoader or from streaming assets, where the bytes are AES-decrypted and
 * deserialized with BinaryFormatter into a separate GameData whose references are copied into this
 * one. Both load paths end with SetDerivedCharacterData. SaveToFile writes the same layering in
 * reverse: serialize this object, encrypt, write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class GameData
{
	public const string GAME_DATA_PATH = "gamedata";
	private const bool USE_ENCRYPTION = true;

    static GameData _instance;

	GeneralData _generalData;
	List<RoomData> _roomDatas;
    List<TemporaryBoostData> _temporaryBoosts;
	List<ProjectData> _projectDatas;
	List<GamblingTierData>[] _gamblingTierDatas;
	List<PrestigeRoomData> _prestigeRoomDatas;
	List<TokenDeliveryData> _tokenDeliverDatas;
	List<CharacterData> _characterDatas;
	List<AchievementData> _achievementDatas;

    byte[] encryptedByteArray;

	/// <summary>
	/// The first access searches the scene for a GameDataHolder and caches its gameData reference,
	/// so a later change to the holder's field is not seen; with no holder in the scene the member
	/// access throws.
	/// </summary>
	public static GameData instance
	{
		get
		{
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<GameDataHolder>().gameData;
            }
			return _instance;
		}
	}

	public GeneralData generalData { get { return _generalData; } }
	public List<RoomData> roomDatas { get { return _roomDatas; } }
    public List<TemporaryBoostData> temporaryBoosts { get { return _temporaryBoosts; } }
	public List<ProjectData> projectDatas { get { return _projectDatas; } }
	public List<GamblingTierData>[] gamblingTierDatas { get { return _gamblingTierDatas; } }
	public List<PrestigeRoomData> prestigeRoomDatas { get { return _prestigeRoomDatas; } }
	public List<TokenDeliveryData> tokenDeliveryDatas { get { return _tokenDeliverDatas; } }
	public List<CharacterData> characterDatas { get { return _characterDatas; } }
	public List<AchievementData> achievementDatas { get { return _achievementDatas; } }

	public void LoadWithLoader(IGameDataLoader gameDataLoader)
    {
		_generalData = gameDataLoader.LoadGeneralData ();

        _roomDatas = gameDataLoader.LoadRoomDatas();
        _temporaryBoosts = gameDataLoader.LoadTemporaryBoostDatas();
		_projectDatas = gameDataLoader.LoadProjectDatas ();
		_gamblingTierDatas = gameDataLoader.LoadGamblingTierDatas ();
		_prestigeRoomDatas = gameDataLoader.LoadPrestigeRoomDatas ();
		_tokenDeliverDatas = gameDataLoader.LoadTokenDeliveryDatas ();
		_characterDatas = gameDataLoader.LoadCharacterDatas ();
		_achievementDatas = gameDataLoader.LoadAchievementDatas ();

		// Runs last because it reads both the character and room lists assigned above.
		SetDerivedCharacterData ();
	}

	public void TryLoadFromStreamingAssets()
	{
        IFormatter formatter = new BinaryFormatter();
		String path = "Data/gamedata";

		// The relative path is rooted at the platform's streaming assets folder, which is read
		// through WWW because on some platforms it is not a plain file path.
		path = Path.Combine (Application.streamingAssetsPath, path);

        IEnumerator encryptionRoutine = GetEncryptedByteArray(path);
        // Draining the enumerator by hand blocks this call until the download finishes, so
        // encryptedByteArray is set before decryption.
        while(encryptionRoutine.MoveNext()) {}

        byte[] decryptedByteArray = AesEncryptor.Decrypt(encryptedByteArray);

        MemoryStream stream = new MemoryStream(decryptedByteArray);

        // The deserialized object is a fresh instance; SetGameData copies its tables into this
        // one, so the cached singleton reference stays valid.
        GameData gameData = (GameData)formatter.Deserialize(stream);

		SetGameData (gameData);
	}

    /// <summary>
    /// The bytes are stored in a field rather than returned; each yield only waits for the
    /// download.
    /// </summary>
    IEnumerator GetEncryptedByteArray(string gameDataPath)
    {
        WWW www = new WWW(gameDataPath);

        while (!www.isDone)
        {
            yield return null;
        }

        encryptedByteArray = www.bytes;
    }
	
    void LoadFromResources()
    {
		IFormatter formatter = new BinaryFormatter ();
        string path = "Data/gamedata";

        TextAsset assets = Resources.Load (path) as TextAsset;

        MemoryStream stream = new MemoryStream (assets.bytes);

        GameData gameData = (GameData)formatter.Deserialize (stream);

        stream.Close ();

		SetGameData (gameData);
    }

    /// <summary>
    /// Copies references, not contents, so this instance shares its lists with gd.
    /// </summary>
    void SetGameData(GameData gd)
    {
		_generalData = gd.generalData;
        _roomDatas = gd.roomDatas;
        _temporaryBoosts = gd.temporaryBoosts;
		_projectDatas = gd.projectDatas;
		_gamblingTierDatas = gd.gamblingTierDatas;
		_prestigeRoomDatas = gd.prestigeRoomDatas;
		_tokenDeliverDatas = gd.tokenDeliveryDatas;
		_characterDatas = gd.characterDatas;
		_achievementDatas = gd.achievementDatas;

		SetDerivedCharacterData ();
    }

	/// <summary>
	/// For each character, finds the first room in list order that has a level, from index 1 up,
	/// whose availableCharacters contains the character's name, and records that room's id, name
	/// and level index. Level 0 is never checked, so spawnRoomLevel is at least 1. A character
	/// listed first at level 3 gets spawnRoomLevel 3, and characters found in no room keep their
	/// previous values.
	/// </summary>
	void SetDerivedCharacterData()
	{
		for (int i = 0; i < characterDatas.Count; i++) 
		{
			CharacterData characterData = characterDatas[i];
			string characterName = characterData.name;
			bool foundRoom = false;
			for (int j = 0; j < roomDatas.Count; j++)
			{
				RoomData roomData = roomDatas[j];
				List<RoomData.LevelData> levelDatas = roomData.levelDatas;
				for (int k = 1; k < levelDatas.Count; k++)
				{
					RoomData.LevelData levelData = levelDatas[k];
					if (levelData.availableCharacters.Contains(characterName))
					{
						foundRoom = true;
						characterData.roomID = roomData.id;
						characterData.spawnRoomLevel = k;
						characterData.roomName = roomData.name;

						break;
					}
				}

				if (foundRoom)
				{
					break;
				}
			}
		}
	}

    public void SaveToFile(string filePath)
    {
        BinaryFormatter bf = new BinaryFormatter();

        MemoryStream memoryStream = new MemoryStream();

        bf.Serialize(memoryStream, this);

        byte[] toEncrypt = memoryStream.ToArray();

        byte[] encrypted = AesEncryptor.Encrypt(toEncrypt);

        File.WriteAllBytes(filePath, encrypted);
    }
}
