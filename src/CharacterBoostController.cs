/*
 * Holds the character states from the shared game state and handles hiring and upgrading them with
 * coins. It also computes the totals other controllers read: passive coins per second and gambling
 * luck boosts. OnCharacterUpgrade checks the next level and cost, charges coins, raises the level,
 * and marks a level-1 character hired. It then plays the hire cinematic and raises
 * onCharacterUpgrade, which the currency controller uses to refresh its income display. Most
 * static helpers index characterStates by character ID, so each state's id must match its list
 * position. The UI is rebuilt on start, after every upgrade and on room or prestige-room upgrades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBoostController : MonoBehaviour {
	public static CharacterBoostController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<CharacterBoostController>();
			}
			return _instance;
		}
	}
	private static CharacterBoostController _instance;

	private List<CharacterState> characterStates;

	private CharacterBoostUI characterBoostUI;

	public delegate void CharacterUpgrade(CharacterState character);
	/// <summary>
	/// Starts with an empty delegate so Invoke works with no subscribers.
	/// </summary>
	public static event CharacterUpgrade onCharacterUpgrade = delegate { 
	};

	void Awake() {
		BindWithModel();
		BindWithUI();
	}

	void Start() {
		RoomController.onRoomUpgraded += UpdateUI;
		PrestigeRoomController.onPrestigeRoomUpgraded += UpdateUI;

		UpdateUI();

		// Gambling room graphics get the names of gambling characters already hired when the scene
		// loads.
		GamblingRoomController.UpdateCharactersGFX(GetHiredGamblingCharacterNames());
	}

	void OnDestroy() {
		RoomController.onRoomUpgraded -= UpdateUI;
		PrestigeRoomController.onPrestigeRoomUpgraded -= UpdateUI;
	}

	private void BindWithModel() {
		characterStates = GameState.instance.characterStates;
		for (int characterIndex = 0; characterIndex < characterStates.Count; characterIndex++) {
			characterStates[characterIndex].Init();
		}
	}

	private void BindWithUI() {
		characterBoostUI = GameObject.FindObjectOfType<CharacterBoostUI>();
		characterBoostUI.SetController(this);
	}

	private void UpdateUI() {
		// Sorts a copy so the shared list keeps its order, which ID lookups by index depend on.
		List<CharacterState> visibleCharacters = new List<CharacterState>();
		visibleCharacters.AddRange(characterStates);
		SortByTypeThenSpawnLevelThenID(visibleCharacters);

		characterBoostUI.UpdateCharacterCells(visibleCharacters);
	}

	private void AddAvailableRoomCharactersToVisibles(List<CharacterState> visibleCharacters) {
		List<CharacterState> availableRoomCharacters = GetAvailableRoomCharacters();
		if (0 < availableRoomCharacters.Count) {
			visibleCharacters.AddRange(availableRoomCharacters);
		}
	}

	private void AddProjectCharacterToVisibles(List<CharacterState> visibleCharacters) {
		CharacterState projectCharacter = GetCurrentProjectCharacter();
		if ((projectCharacter != null) && !visibleCharacters.Contains(projectCharacter)) {
			visibleCharacters.Add(projectCharacter);
		}
	}

	private void AddNextGamblingCharacterToVisibles(List<CharacterState> visibleCharacters) {
		CharacterState nextAvailableGamblingCharacter = GetNextAvailableGamblingCharacter();
		if (nextAvailableGamblingCharacter != null) {
			visibleCharacters.Add(nextAvailableGamblingCharacter);
		}
	}

	private void SortByTypeThenID(List<CharacterState> visibleCharacters) {
		visibleCharacters.Sort(delegate(CharacterState a, CharacterState b) {
			int typeCompare = a.type.CompareTo(b.type);
			if (typeCompare != 0) {
				return typeCompare;
			} else {
				return a.id.CompareTo(b.id);
			}
		});
	}

	private void SortByTypeThenSpawnLevelThenID(List<CharacterState> visibleCharacters) {
		// Orders by type, then by the room level at which a character spawns, then by id; for two
		// characters of one type spawning at level 2, the lower id comes first.
		visibleCharacters.Sort(delegate(CharacterState a, CharacterState b) {
			int typeCompare = a.type.CompareTo(b.type);
			if (typeCompare != 0) {
				return typeCompare;
			}
			int spawnRoomLevelCompare = a.SpawnRoomLevel.CompareTo(b.SpawnRoomLevel);
			if (spawnRoomLevelCompare != 0) {
				return spawnRoomLevelCompare;
			}
			return a.id.CompareTo(b.id);
		});
	}

	private CharacterState GetCurrentProjectCharacter() {
		string charName = ProjectController.GetProjectCharacterName();
		return characterStates.Find(p => p.Name == charName);
	}

	public CharacterState GetNextAvailableGamblingCharacter() {
		// Returns the first unhired gambling character in list order, or null once all are hired.
		foreach (CharacterState characterState in characterStates) {
			if (characterState.type == GameViewType.GAMBLING && !characterState.isHired) {
				return characterState;
			}
		}
		return null;
	}

	public CharacterState GetNextAvailableRoomCharacter() {
		// Takes the first room controller that reports a next character name and looks that name
		// up; returns null if no room reports one, and Find yields null if the name has no state.
		foreach (RoomController controller in RoomController.roomControllers) {
			string charName = controller.GetNextAvailableCharacterName();
			if (charName != null) {
				return characterStates.Find(p => p.Name == charName);
			}
		}
		return null;
	}

	public List<CharacterState> GetAvailableRoomCharacters() {
		List<CharacterState> availableCharacterStates = new List<CharacterState>();

		foreach(RoomController controller in RoomController.roomControllers) {
			List<string> charNames = controller.GetAvailableCharacterNames();
			if (0 < charNames.Count) {
				// Each room's matches are appended in list order, so the result is grouped by
				// room.
				List<CharacterState> roomCharacterStates = characterStates.FindAll(p => charNames.Contains(p.Name));
				availableCharacterStates.AddRange(roomCharacterStates);
			}
		}

		return availableCharacterStates;
	}

	public static bool CanUpgradeCharacter(int characterID) {
		// UpgradeCost is negated because IsCoinDeltaAvailable tests whether the balance plus the
		// delta stays at or above zero.
		CharacterState c = CharacterBoostController.instance.characterStates[characterID];
		return c.HasNextLevel() && CurrencyController.IsCoinDeltaAvailable(-c.UpgradeCost);
	}

	public static bool CanUpgradeCharacter(string characterName) {
		// A name with no state makes Find return null, and reading c.id then throws.
		CharacterState c = CharacterBoostController.instance.characterStates.Find(p => p.Name == characterName);
		return CanUpgradeCharacter(c.id);
	}

	public static bool IsCharacterUnlocked(int characterID) {
		CharacterState c = CharacterBoostController.instance.characterStates[characterID];
		// Unlocked once the room's level reaches the spawn level: spawn level 3 with room level 3
		// counts as unlocked.
		return c.SpawnRoomLevel <= RoomController.roomControllers[c.RoomID].Level;
	}

	public static bool CharacterHasNextLevel(int characterID) {
		return CharacterBoostController.instance.characterStates[characterID].HasNextLevel();
	}

	public void OnCharacterUpgrade(int characterID) {
		if (CanUpgradeCharacter(characterID)) {
			CharacterState c = characterStates[characterID];
			CurrencyController.ModifyCoin(-c.UpgradeCost);
			// Must run before the level and hire flag change: an unhired character counts toward
			// HireCharacters, a hired one toward UpgradeCharacters.
			CheckAchievements(c);
			c.level++;
			// Level 1 right after the increment means the character was at 0 and is being hired
			// now.
			if (c.level == 1) {
				c.isHired = true;
				StartCoroutine(PlayCharacterHireZoomAnimation(c));
			}
			AnalyticsManager.LogCharacterUpgrade(c);
			c.ResetRecordedTimes();
			// Listeners see the new level and hire flag.
			onCharacterUpgrade.Invoke(c);
			UpdateUI();
		}
	}

	// Play character hire cinematic zoom animation
	private IEnumerator PlayCharacterHireZoomAnimation(CharacterState character) {
		// All work happens in the first step before the yield, so its effects are in place as soon
		// as StartCoroutine returns; the zoom cinematic is skipped when settings disable it, but
		// the hire notification still goes out.
		Popup.CloseAllPopups();
		if (character.type == GameViewType.ROOM) {
			if (SettingsUI.ShouldPlayUpgradeZoomAnimation()) {
				// The zoom buttons are looked up by GameObject name, so the scene objects must
				// keep these names.
				ZoomButton roomZoomButton = GameObject.Find("RoomZoomButton").GetComponent<ZoomButton>();
				roomZoomButton.ZoomInAndOutCinematic(character.RoomID, false);
			}
			RoomController.OnCharacterHired(character.Name);
		} else if (character.type == GameViewType.GAMBLING) {
			if (SettingsUI.ShouldPlayUpgradeZoomAnimation()) {
				ZoomButton gamblingZoomButton = GameObject.Find("GamblingZoomButton").GetComponent<ZoomButton>();
				gamblingZoomButton.ZoomInAndOutCinematic(character.RoomID, false);
			}
			GamblingRoomController.UpdateCharactersGFX(GetHiredGamblingCharacterNames());
			GamblingRoomController.OnCharacterHired(character.Name);
		}
		yield return null;
	}

	private void CheckAchievements(CharacterState character) {
		if (character.isHired) {
			AchievementsController.IncrementAchievement(AchievementData.AchievementName.UpgradeCharacters);
		} else {
			AchievementsController.IncrementAchievement(AchievementData.AchievementName.HireCharacters);
		}
	}

	public static BigInteger GetCoinPerSecond() {
		List<CharacterState> activeCharacters = CharacterBoostController.instance.characterStates.FindAll(c => c.type == GameViewType.ROOM && c.isHired);
		BigInteger coinPerSecond = new BigInteger("0");

		for (int charIndex = 0; charIndex < activeCharacters.Count; charIndex++) {
			coinPerSecond += activeCharacters[charIndex].BoostValue;
		}

		// The prestige boost is computed from the room-character subtotal and added on top.
		coinPerSecond += PrestigeRoomController.GetBoostValue(coinPerSecond);

		return coinPerSecond;
	}

	public static int GetGamblingChanceBoost() {
		List<CharacterState> activeCharacters = CharacterBoostController.instance.characterStates.FindAll(c => (c.type == GameViewType.GAMBLING) && c.isHired);
		int boost = 0;

		for (int charIndex = 0; charIndex < activeCharacters.Count; charIndex++) {
			// Each hired gambling character adds its level: levels 2 and 3 give 5.
			boost += activeCharacters[charIndex].level;
		}

		return boost;
	}

	public static float GetGamblingChanceBoostPercent() {
		List<CharacterState> activeCharacters = CharacterBoostController.instance.characterStates.FindAll(c => (c.type == GameViewType.GAMBLING) && c.isHired);
		float boost = 0;

		for (int charIndex = 0; charIndex < activeCharacters.Count; charIndex++) {
			// Sums each hired gambling character's luck bonus percent.
			boost += activeCharacters[charIndex].GetLuckBonusPercent();
		}

		return boost;
	}

	public static bool IsGamblingCharacter(int characterID) {
		return CharacterBoostController.instance.characterStates[characterID].type == GameViewType.GAMBLING;
	}

	public static bool IsCharacterHired(string characterName) {
		CharacterState c = CharacterBoostController.instance.characterStates.Find(p => p.Name == characterName);
		return c.isHired;
	}

	private List<string> GetHiredGamblingCharacterNames() {
		List<CharacterState> hiredCharacters = characterStates.FindAll(c => (c.type == GameViewType.GAMBLING && c.isHired));
		List<string> hiredCharacterNames = new List<string>();
		foreach (CharacterState activeCharacter in hiredCharacters) {
			hiredCharacterNames.Add(activeCharacter.Name);
		}

		return hiredCharacterNames;
	}

	public static List<string> GetAllActiveCharacterNames() {
		List<string> activeCharacterNames = new List<string>();
		// Includes hired characters of every type, in list order.
		for (int charIndex = 0; charIndex < CharacterBoostController.instance.characterStates.Count; charIndex++) {
			if (CharacterBoostController.instance.characterStates[charIndex].isHired) {
				activeCharacterNames.Add(CharacterBoostController.instance.characterStates[charIndex].Name);
			}
		}
		return activeCharacterNames;
	}

	public static void ShowHideUI() {
		instance.characterBoostUI.ShowHide();
	}
}
