/*
 * Holds the whole saved game as one object tree and manages its life cycle: InitOrLoad builds a
 * fresh game from GameData or reads the save file. Saving serializes the tree with
 * BinaryFormatter, appends a hash and encrypts; loading reverses these steps, and any failure
 * falls back to a fresh game. Loaded states are taken over by reference. A restart request keeps
 * only tokens, achievements, tutorial and playthrough count. GameStateHolder saves every second,
 * then advances the in-game time of characters, rooms and the prestige room.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System;

/// <summary>
/// 1. Define the storage class
/// 2. Add a property into the Gamestate bag
/// 3. Serialize and Deserialize the variables in the bag
/// 4. Render
/// 4.5. For a transient member, define a constant variable that is unaffected by the game data then init.
/// </summary>
[Serializable]
public class GameState : ISerializable
{
    public const string GAME_SAVE_PATH = "save.odin";
    /// <summary>
    /// Bump this when the save layout changes, and gate new keys on the version when reading older
    /// saves.
    /// </summary>
    public const int CURRENT_VERSION = 102;
    private const bool USE_HASH = true;
    private const bool USE_ENCRYPTION = true;
    private static GameState _instance;
    /// <summary>
    /// The version of the save being read. Nested states are read before GameState sets it, so
    /// they can't rely on it.
    /// </summary>
    public static int serializationVersion = 0;
    /// <summary>
    /// The version this object was built or loaded as. After a load it is replaced by
    /// CURRENT_VERSION, so the next save carries the current layout.
    /// </summary>
    public int version;
    public System.DateTime saveTime;
    public GlobalState globalState;
    public CurrencyState currencyState;
    public OfflineCoinState offlineCoinState;
    public List<RoomState> roomStates;
    public ProjectState projectState;
    public PrestigeRoomState prestigeRoomState;
    public List<CharacterState> characterStates;
    public Dictionary<BoostData.TargetParameter, TemporaryBoostState> temporaryBoostStatesByTargetParameter;
    public Dictionary<AchievementData.AchievementName, AchievementState> achievementStatesByName;
    public TutorialState tutorialState;
    public int inAppSession = 0;
    public bool didRestartGameOnLoad = false;
    /// <summary>
    /// Set when the save file exists but could not be read; the new game then is not saved over it.
    /// </summary>
    public bool didFailToReadSave = false;

    /// <summary>
    /// Not saved, and starts as the default DateTime. SyncPreviousSaveTime must set it before
    /// UpdateElapsedInGameTimes runs, or the first step would span from that default.
    /// </summary>
    [NonSerialized]
    System.DateTime previousSaveTime;
    /// <summary>
    /// Time of the save found on disk at startup, used as the moment the player went offline. It is
    /// not in GetObjectData, so it is never written to the save.
    /// </summary>
    public System.DateTime lastWentToOfflineSaveTime = System.DateTime.MinValue;

    public GameState()
    {

    }

    public GameState(SerializationInfo info, StreamingContext context)
    {
        // The static keeps its value between loads, so it is cleared before the new version is
        // read.
        serializationVersion = 0;
        version = (int)info.GetValue("version", typeof(int));
        serializationVersion = version;
        saveTime = (System.DateTime)info.GetValue("saveTime", typeof(System.DateTime));

        globalState = (GlobalState)info.GetValue("globalState", typeof(GlobalState));

        currencyState = (CurrencyState)info.GetValue("currencyState", typeof(CurrencyState));
        offlineCoinState = (OfflineCoinState)info.GetValue("offlineCoinState", typeof(OfflineCoinState));

        roomStates = (List<RoomState>)info.GetValue("roomStates", typeof(List<RoomState>));

        projectState = (ProjectState)info.GetValue("projectState", typeof(ProjectState));

        prestigeRoomState = (PrestigeRoomState)info.GetValue("prestigeRoomState", typeof(PrestigeRoomState));

        characterStates = (List<CharacterState>)info.GetValue("characterStates", typeof(List<CharacterState>));

        temporaryBoostStatesByTargetParameter = (Dictionary<BoostData.TargetParameter, TemporaryBoostState>)info.GetValue("temporaryBoostStatesByTargetParameter", typeof(Dictionary<BoostData.TargetParameter, TemporaryBoostState>));
        achievementStatesByName = (Dictionary<AchievementData.AchievementName, AchievementState>)info.GetValue("achievementStatesByName", typeof(Dictionary<AchievementData.AchievementName, AchievementState>));

        tutorialState = (TutorialState)info.GetValue("tutorialState", typeof(TutorialState));
        // The inAppSession key exists only from version 101, and GetValue throws on a missing key,
        // so older saves get 0.
        if (version >= 101)
            inAppSession = (int)info.GetValue("inAppSession", typeof(int));
        else
            inAppSession = 0;
    }

    public static GameState instance {
        get {
            if (_instance == null) {
                // Found lazily in the scene on first access. GameStateHolder creates its GameState
                // in Awake, so this must not be used before that.
                _instance = GameObject.FindObjectOfType<GameStateHolder>().gameState;
            }
            return GameState._instance;
        }
    }

    public string PersistenceDataPath {
        get {
            return Application.persistentDataPath + "/" + GAME_SAVE_PATH;
        }
    }

    public static bool IsLoaded { get; private set; }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Only these keys are written; lastWentToOfflineSaveTime, didRestartGameOnLoad and
        // didFailToReadSave last for the session only. A new key must also be read, gated on
        // version, in the deserialization constructor.
        info.AddValue("version", version);
        info.AddValue("saveTime", saveTime);

        info.AddValue("globalState", globalState);

        info.AddValue("currencyState", currencyState);
        info.AddValue("offlineCoinState", offlineCoinState);

        info.AddValue("roomStates", roomStates);

        info.AddValue("projectState", projectState);

        info.AddValue("prestigeRoomState", prestigeRoomState);

        info.AddValue("characterStates", characterStates);

        info.AddValue("temporaryBoostStatesByTargetParameter", temporaryBoostStatesByTargetParameter);
        info.AddValue("achievementStatesByName", achievementStatesByName);

        info.AddValue("tutorialState", tutorialState);

        info.AddValue("inAppSession", inAppSession);
    }

    public void InitOrLoad()
    {
        // A missing file means a first run; an existing but unreadable file is handled inside
        // Load.
        if (File.Exists(PersistenceDataPath)) {
            Load();
        }
        else {
            Init();
        }
    }

    #region INIT

    private void Init()
    {
        version = CURRENT_VERSION;
        saveTime = GameClient.GetNetworkTime();

        globalState = new GlobalState();

        currencyState = new CurrencyState();
        offlineCoinState = new OfflineCoinState();
        roomStates = new List<RoomState>();
        // One room state per room id 0..ROOM_COUNT - 1, each given its starting setup.
        for (int roomID = 0; roomID < RoomData.ROOM_COUNT; roomID++)
        {
            RoomState roomState = new RoomState(roomID);
            roomState.OnGameStateInit();
            roomStates.Add(roomState);
        }

        // -1 means no project has been completed, so the current project is index 0 and the next
        // is index 1.
        projectState = new ProjectState(-1);

        prestigeRoomState = new PrestigeRoomState();

        characterStates = new List<CharacterState>();
        // The list index doubles as the character id that CharacterState.Init uses to find its
        // data.
        for (int characterID = 0; characterID < GameData.instance.characterDatas.Count; characterID++)
        {
            CharacterState characterState = new CharacterState(characterID);
            characterState.OnGameStateInit();
            characterStates.Add(characterState);
        }

        temporaryBoostStatesByTargetParameter = new Dictionary<BoostData.TargetParameter, TemporaryBoostState>();
        achievementStatesByName = new Dictionary<AchievementData.AchievementName, AchievementState>();
        for (int i = 0; i < GameData.instance.achievementDatas.Count; i++)
        {
            AchievementData achievementData = GameData.instance.achievementDatas[i];
            // Dictionary.Add throws if two achievement entries share a name.
            achievementStatesByName.Add(achievementData.name, new AchievementState(achievementData.name));
        }

        tutorialState = new TutorialState();

        // IsLoaded stays false for a fresh game; Load sets it to true only after a save was
        // accepted.
        IsLoaded = false;

        AnalyticsManager.AppFirstTimeRunInit();
    }

    #endregion

    #region LOAD

    private void Load()
    {
        try
        {
            var loadedGameState = TryLoadFromSaveFile();
            
            // Taken even when the save is then discarded, so offline time is measured from the
            // last save on disk.
            lastWentToOfflineSaveTime = loadedGameState.saveTime;

            // Saves below version 100 are not read further: a fresh game starts and IsLoaded stays
            // false.
            if (loadedGameState.version < 100) {
                Init();
                return;
            }

            if (loadedGameState.globalState.restartGameOnLoad) {
                Init();
                // Init runs first so every other state starts fresh. KeepPartsOnRestart then
                // copies the kept parts in before the playthrough index is raised. Example: a save
                // at playthrough 2 comes back as playthrough 3.
                KeepPartsOnRestart(loadedGameState);
                globalState.isFirstPlaythrough = false;
                globalState.currentPlayThroughIndex++;
                didRestartGameOnLoad = true;
            }
            else {
                SetGameState(loadedGameState);
            }
            IsLoaded = true;
        }
        catch (Exception e)
        {
            // A decrypt, hash or format failure means a broken save: a new game starts, and the
            // next save overwrites the old file. A read failure may pass, so that file is kept.
            Init();
            didFailToReadSave = e is IOException || e is UnauthorizedAccessException;
        }
    }

    void KeepPartsOnRestart(GameState gs)
    {
        currencyState.token = gs.currencyState.token;
        achievementStatesByName = gs.achievementStatesByName;
        tutorialState = gs.tutorialState;
        globalState.currentPlayThroughIndex = gs.globalState.currentPlayThroughIndex;
    }

    GameState TryLoadFromSaveFile()
    {
        IFormatter formatter = new BinaryFormatter();

        byte[] savedGameBytes = File.ReadAllBytes(PersistenceDataPath);
        // Inverse of GetAsByteArrayForSave: decrypt, check and strip the hash, then deserialize.
        // Both sides must change together.
        savedGameBytes = AesEncryptor.Decrypt(savedGameBytes);

        if (!HashUtils.IsHashValid(savedGameBytes)) {
            // This is a plain Exception, so Load's catch starts a fresh game without setting
            // didFailToReadSave.
            throw new Exception("Invalid GameState hash");
        }

        savedGameBytes = HashUtils.RemoveHash(savedGameBytes);

        var stream = new MemoryStream(savedGameBytes);
        return (GameState)formatter.Deserialize(stream);
    }

    GameState TryLoadFromSaveFileSimple()
    {
		IFormatter formatter = new BinaryFormatter();
		FileStream fileStream = File.Open(PersistenceDataPath, FileMode.Open);

		var loadedGameState = (GameState)formatter.Deserialize(fileStream);
		fileStream.Close();

        return loadedGameState;
    }

    void SetGameState(GameState gs) {
        // The loaded states are used by reference, not copied.
        version = CURRENT_VERSION;
        saveTime = gs.saveTime;

        globalState = gs.globalState;

        currencyState = gs.currencyState;
        offlineCoinState = gs.offlineCoinState;

        roomStates = gs.roomStates;

        projectState = gs.projectState;

        prestigeRoomState = gs.prestigeRoomState;

        characterStates = gs.characterStates;

        temporaryBoostStatesByTargetParameter = gs.temporaryBoostStatesByTargetParameter;

        achievementStatesByName = gs.achievementStatesByName;

        tutorialState = gs.tutorialState;

        inAppSession = gs.inAppSession;
    }

    #endregion

    #region SAVE

    void PrepareSave()
    {
        // The stamped time is what GetElapsedTimeSinceSaveInSeconds and UpdateElapsedInGameTimes
        // measure from.
        saveTime = GameClient.GetNetworkTime();    
    }

    public byte[] GetAsByteArrayForSave()
    {
        PrepareSave();

        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, this);
        byte[] rawBytes = ms.ToArray();
        // The hash is added to the plain serialized bytes and the result is then encrypted, so
        // loading checks the hash only after decrypting.
        rawBytes = HashUtils.AddHash(rawBytes);
        rawBytes = AesEncryptor.Encrypt(rawBytes);

        return rawBytes;
    }

    public void SaveToFile()
    {
        // Writes the whole file in one call, replacing any earlier save.
        File.WriteAllBytes(PersistenceDataPath, GetAsByteArrayForSave());
    }

    void SaveToFileSimple()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(PersistenceDataPath, FileMode.OpenOrCreate);

        bf.Serialize(file, this);
        file.Close();
    }

    #endregion

    public void UpdateElapsedInGameTimes()
    {
        // Span between the last two save stamps. Example: stamps at 12:00:00 and 12:00:01 add 1
        // second to each character, each room and the prestige room.
        float elapsedInGameSeconds = (float)saveTime.Subtract(previousSaveTime).TotalSeconds;
        previousSaveTime = saveTime;

        foreach (var characterState in characterStates)
        {
            characterState.IncrementRecordedInGameTime(elapsedInGameSeconds);
        }

        foreach (var roomState in roomStates)
        {
            roomState.IncrementRecordedInGameTime(elapsedInGameSeconds);
        }
        prestigeRoomState.IncrementRecordedInGameTime(elapsedInGameSeconds);
    }

    public void SyncPreviousSaveTime()
    {
        // Moves the baseline to the latest stamp, so the next UpdateElapsedInGameTimes counts only
        // time after this point. GameStateHolder calls this on its first tick and after each
        // pause.
        previousSaveTime = saveTime;
    }

    public static long GetElapsedTimeSinceWentToOfflineInSeconds()
    {
        // Without a synced network clock, no offline time is granted.
        if (!GameClient.IsSynced())
            return 0;

        DateTime networkTime = GameClient.GetNetworkTime();
        // A stored time ahead of the network clock is pulled back to it, so the result is never
        // negative; this changes the stored value.
        if (instance.lastWentToOfflineSaveTime > networkTime) {
            instance.lastWentToOfflineSaveTime = networkTime;
        }

        // Convert.ToInt64 rounds to the nearest second. Example: stored 10:00:00 and network
        // 10:05:30 give 330.
        return Convert.ToInt64(networkTime.Subtract(instance.lastWentToOfflineSaveTime).TotalSeconds);
    }

    public static long GetElapsedTimeSinceSaveInSeconds()
    {
        
        if (!GameClient.IsSynced())
            return 0;
        
        DateTime networkTime = GameClient.GetNetworkTime();
        // Same clamp as the offline variant, applied to saveTime itself.
        if (instance.saveTime > networkTime) {
            instance.saveTime = networkTime;
        }

        return Convert.ToInt64(networkTime.Subtract(instance.saveTime).TotalSeconds);
    }
}
