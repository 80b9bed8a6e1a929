/*
 * Drives one room: it binds the RoomState found in GameState by its id to the RoomGFX and RoomUI
 * objects with the same id, and turns touches into coin income. It also keeps a static list of all
 * rooms sorted by id. A tap earns the room's fix coin and pushes this room's fix-coin and
 * productivity modifiers into every room. Once productivity is full, holding a finger starts a
 * coroutine that pays the productivity reward in slices while draining the bar. Another coroutine
 * lets modifiers and productivity decay toward their defaults after a few idle seconds, and coins
 * go to the active project instead of the wallet while one targets this room.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomController : TouchReceiver
{
	/// <summary>
	/// Records when a finger went down on a full room, so ShouldStartProductivityReward can tell a
	/// hold longer than LONG_TAP_THRESHOLD_WAIT_TIME from a plain tap.
	/// </summary>
	private class LongTapCandidate
	{
		public int fingerId;
		public float touchStartTime;
	}

	public delegate void RoomUpgrade();
	public delegate void ProductivityChanged(int roomID, int progress, int max, bool isProductivityRewardInProgress);
	public delegate void ProductivityRewardStopped(bool didFullyDeplete);

	public static event RoomUpgrade onRoomUpgraded = delegate{};
	public static event ProductivityChanged onProductivityChanged = delegate{};
	public static event ProductivityRewardStopped onProductivityRewardStopped = delegate{};

	/// <summary>
	/// Idle seconds before decay begins; WaitForSecondsWithNoUserInput checks for activity once per
	/// second over this span.
	/// </summary>
	private const int NO_USER_INPUT_WAIT_TIME = 3;
	/// <summary>
	/// Seconds between reward slices, so with 10 slices the whole reward plays out over about one
	/// second.
	/// </summary>
	private const float PRODUCTIVITY_REWARD_SPLIT_TIME = 0.1f;
	private const float LONG_TAP_THRESHOLD_WAIT_TIME = 0.2f;

	/// <summary>
	/// Set by any touch, modifier change or reward slice, and cleared by
	/// ConvergeToDefaultsPerSecond; decay runs only while it stays false.
	/// </summary>
	private bool isRoomActive = true;
	public int id;
	private RoomState roomState;
	private RoomGFX roomGFX;
	private RoomUI roomUI;
	private CommonRoomUIEffects commonRoomUIEffects;
	private bool isProductivityFilled = false;
	private bool isProductivityRewardInProgress = false;
	/// <summary>
	/// -1 means no finger owns the reward; RemoveFinger compares against it to stop the reward when
	/// the owning finger lifts or leaves.
	/// </summary>
	private int productivityRewardFingerId = -1;
	private List<LongTapCandidate> longTapCandidates;
	Vector3 productivityRewardTouchPosition;

	private bool isProjectActive = false;
	private bool canStartProjectInRoom = false;

	/// <summary>
	/// Sorted by id, so a room's index here is also its index into the modifier arrays read by
	/// ModifyOthersFixCoin and ModifyOthersProductivity.
	/// </summary>
	public static List<RoomController> roomControllers = new List<RoomController>();

	public string DisplayName
	{
		get { return roomState.DisplayName; }
	}

	public int Level
	{
		get {return roomState.level;}
	}

	/// <summary>
	/// Subscriptions to static events are removed in OnDestroy, so a destroyed room is no longer
	/// called back.
	/// </summary>
	void Awake ()
	{
		CharacterBoostController.onCharacterUpgrade += OnCharacterUpgraded;

		PrestigeRoomController.onPrestigeRoomUpgraded += UpdateBasicInfoUI;

		// Binding happens in Awake so that roomState, roomGFX and roomUI exist before Start, where
		// InitUI and InitGFX read them.
		BindWithModel();
		BindWithGFX();
		BindWithUI();
		longTapCandidates = new List<LongTapCandidate>();
		GatherRoomControllers();
	}

	void Start()
	{
		InitUI();
		InitGFX();
		InitProjectHandlers();
		InitCutsceneHandlers ();
		StartCoroutine(ConvergeToDefaultsPerSecond());
	}

	/// <summary>
	/// Also leaves roomControllers, so once a scene reload has destroyed every room the list is
	/// empty and the new scene's first room fills it again.
	/// </summary>
	void OnDestroy()
	{
		CharacterBoostController.onCharacterUpgrade -= OnCharacterUpgraded;
		PrestigeRoomController.onPrestigeRoomUpgraded -= UpdateBasicInfoUI;
		ProjectController.onProjectStarted -= OnProjectStarted;
		ProjectController.onProjectFailed -= OnProjectFailed;
		ProjectController.onProjectCompleted -= OnProjectCompleted;
		CutsceneController.onCutsceneStarted -= OnCutsceneStarted;
		CutsceneController.onCutsceneStopped -= OnCutsceneStopped;
		roomControllers.Remove(this);
	}

	private void OnCharacterUpgraded(CharacterState character)
	{
		roomUI.SetActiveButtons (isProjectActive, canStartProjectInRoom, CanUpgrade());
	}

	private void InitProjectHandlers() {
		ProjectController.onProjectStarted += OnProjectStarted;
		ProjectController.onProjectFailed += OnProjectFailed;
		ProjectController.onProjectCompleted += OnProjectCompleted;
	}

	private void InitCutsceneHandlers() {
		CutsceneController.onCutsceneStarted += OnCutsceneStarted;
		
		CutsceneController.onCutsceneStopped += OnCutsceneStopped;
	}

	private void OnCutsceneStarted() {
		// Turns off the room's BoxCollider for the length of a cutscene; OnCutsceneStopped turns
		// it back on.
		this.GetComponent<BoxCollider>().enabled = false;
	}

	private void OnCutsceneStopped() {
		this.GetComponent<BoxCollider>().enabled = true;
	}

	public BigInteger GetCoinPerSecond()
	{
		return roomState.GetCoinPerSecond();
	}

	// 3-way binding
	void BindWithModel() {
		// id is used directly as an index into GameState's room states, so it must be a valid
		// index there.
		roomState = GameState.instance.roomStates[id];
		roomState.Init();
	}

	void BindWithGFX() {
		// Keeps the first RoomGFX whose id matches; if none matches, roomGFX stays null.
		RoomGFX[] roomGFXs = FindObjectsOfType<RoomGFX>();
		for (int i = 0 ; i < roomGFXs.Length; i++) {
			if (roomGFXs[i].id == id) {
				roomGFX = roomGFXs[i];
				break;
			}
		}
	}

	void BindWithUI() {
		RoomUI[] roomUIs = FindObjectsOfType<RoomUI>();
		for (int i = 0 ; i < roomUIs.Length; i++) {
			if (roomUIs[i].id == id) {
				roomUI = roomUIs[i];
				roomUIs[i].SetRoomController (this);
				break;
			}
		}
		commonRoomUIEffects = FindObjectOfType<CommonRoomUIEffects>();
	}

	public static bool CanUpgradeAtleastOneRoom()
	{
		bool canUpgrade = false;
		// Visits every room without stopping early and returns true if any room has both the coin
		// and a next level.
		foreach(RoomController rc in roomControllers)
		{
			if(rc.CanUpgrade())
			{
				canUpgrade = true;
			}
		}
		return canUpgrade;
	}

	void InitGFX() {
		roomGFX.SetActiveGFX(roomState.GetActiveGFX());
		roomGFX.SetActiveCharacters(roomState.hiredCharacters);
	}

	void InitUI(){
		UpdateLevelUI();
		UpdateBasicInfoUI();
		UpdateProductivityUI(roomState.productivity, roomState.GetProductivityTargetAmount());
	}

	void UpdateLevelUI() {
		roomUI.UpdateCurrentLevel(roomState.level);
		// At the last level the upgrade cost is replaced by the max-level text.
		if (roomState.HasNextLevel()) {
			roomUI.UpdateUpgradeCost(roomState.GetUpgradeCost());
		}
		else {
			roomUI.ShowMaxLevelText();
		}
	}

	void UpdateBasicInfoUI() {
		roomUI.UpdateFixCoin(roomState.GetFixCoin());
	}

	void UpdateProductivityUI(int currentProductivity, int productivityTargetAmount) {
		roomUI.UpdateProductivity(currentProductivity, productivityTargetAmount);
	}

	void OnProductivityUpdate() {
		var productivityTargetAmount = roomState.GetProductivityTargetAmount ();
		UpdateProductivityUI(roomState.productivity, productivityTargetAmount);
		// Fill ratio for the graphics: productivity 30 of a target of 120 gives 0.25.
		roomGFX.OnProductivityUpdate((float)roomState.productivity / (float)productivityTargetAmount);
		onProductivityChanged(id, roomState.productivity, productivityTargetAmount, isProductivityRewardInProgress);
	}

	void GatherRoomControllers()
	{
		// Only the first room to wake finds the list empty and fills it with every RoomController
		// in the scene, including rooms whose Awake has not yet run. The sort makes list order
		// follow id order, whatever order FindObjectsOfType returns.
		if(roomControllers.Count == 0)
		{
			var roomControllerArray = FindObjectsOfType<RoomController>();
			foreach(RoomController rc in roomControllerArray)
			{
				roomControllers.Add(rc);
			}
			roomControllers.Sort( (rc1, rc2) => rc1.id.CompareTo(rc2.id));
		}
	}

	public override void OnTouchDown(Vector3 touchWorldPosition, int fingerId)
	{
		// Marks activity, so the idle loop skips decay and restarts its wait.
		isRoomActive = true;
		TapReward(touchWorldPosition);
		roomGFX.OnRoomTappedForCoin(roomState.GetFixCoin());
		// A candidate is recorded only while the bar is full and no reward is running, so a hold
		// that begins on a partly filled bar never becomes a reward.
		if(roomState.GetProductivityTargetAmount() <= roomState.productivity
			&& !isProductivityRewardInProgress)
		{
			var longTapCandidate = new LongTapCandidate();
			longTapCandidate.fingerId = fingerId;
			longTapCandidate.touchStartTime = Time.realtimeSinceStartup;
			longTapCandidates.Add(longTapCandidate);
		}
		AchievementsController.IncrementAchievement(AchievementData.AchievementName.TapCount);
	}

	public override void OnTouchStationaryOrMoved(Vector3 touchWorldPosition, int fingerId)
	{
		// During a reward only the owning finger's position is tracked, and the coin effects
		// follow it; other fingers are ignored.
		if(isProductivityRewardInProgress)
		{
			if(productivityRewardFingerId == fingerId)
			{
				productivityRewardTouchPosition = touchWorldPosition;
			}
		}
		else if(ShouldStartProductivityReward(fingerId))
		{
			StartProductivityRewardWithTouch(touchWorldPosition, fingerId);
		}
	}

	private bool ShouldStartProductivityReward(int fingerId)
	{
		for(int i = 0; i < longTapCandidates.Count; i++)
		{
			// The candidate must belong to this finger and have been held longer than 0.2 seconds:
			// a touch at 10.00 qualifies at any check after 10.20.
			if(longTapCandidates[i].touchStartTime + LONG_TAP_THRESHOLD_WAIT_TIME < Time.realtimeSinceStartup
				&& longTapCandidates[i].fingerId == fingerId)
			{
				return true;
			}
		}
		return false;
	}

	private void StartProductivityRewardWithTouch(Vector3 touchWorldPosition, int fingerId)
	{
		productivityRewardTouchPosition = touchWorldPosition;
		productivityRewardFingerId = fingerId;
		// The coroutine sets isProductivityRewardInProgress before its first yield, so the flag is
		// already true when StartCoroutine returns, and later move events only track position.
		StartCoroutine(ProductivityReward());
		AchievementsController.IncrementAchievement(AchievementData.AchievementName.OverchargeRooms);
	}

	public override void OnTouchExit(int fingerId)
	{
		RemoveFinger(fingerId);
	}

	public override void OnTouchUp(int fingerId)
	{
		RemoveFinger(fingerId);
	}

	private void RemoveFinger(int fingerId)
	{
		// Drops this finger's pending holds; if the finger owns the running reward, clearing the
		// flag makes the reward loop exit at its next check.
		longTapCandidates.RemoveAll( (ltc) => ltc.fingerId == fingerId);
		if(productivityRewardFingerId == fingerId)
		{
			CleanupProductivityReward();
		}
	}

	public void TapReward(Vector3 touchWorldPosition)
	{
		EarnCoin(roomState.GetFixCoin(), touchWorldPosition, CoinSource.Normal);
		// After the room earns its own fix coin, its modifiers are applied to every room, itself
		// included.
		ModifyOthersFixCoin();
		ModifyOthersProductivity();
	}

	IEnumerator ProductivityReward() {
		// Pending holds are cleared so they cannot start a second reward once this one ends.
		longTapCandidates.Clear();
		isProductivityRewardInProgress = true;

		roomGFX.OnProductivityRewardStarted(productivityRewardTouchPosition);
		var rewardCount = roomState.GetProductivityRewardCount();
		var reward = roomState.GetProductivityReward();
		int i;
		// The loop also ends early when CleanupProductivityReward clears the flag, for example
		// when the finger lifts.
		for(i = 0; i < rewardCount && isProductivityRewardInProgress; i++) {
			isRoomActive = true;
			EarnCoin (reward, productivityRewardTouchPosition, CoinSource.Productivity);
			var productivityTargetAmount = roomState.GetProductivityTargetAmount();
			// Drains the bar in step with the slices: a target of 100 with 3 slices gives 67, 34,
			// then 0. Multiplying before dividing lands the last slice exactly on zero.
			roomState.productivity = productivityTargetAmount - (i + 1) * productivityTargetAmount / rewardCount;

			OnProductivityUpdate();
			roomGFX.OnProductivityRewardUpdate(productivityRewardTouchPosition);
			// The fifth slice switches the graphics to the in-progress state, and the last slice
			// triggers the before-collected effect.
			if(i == 4)
			{
				roomGFX.OnProductivityRewardIsInProgress();
			}
			if(i == rewardCount - 1)
			{
				roomGFX.BeforeProductivityRewardFullyCollected();
			}

			yield return new WaitForSeconds(PRODUCTIVITY_REWARD_SPLIT_TIME);
		}
		// True only when every slice was paid; an early stop reports false.
		onProductivityRewardStopped (i == rewardCount);
		roomGFX.OnProductivityRewardStopped ();
		CleanupProductivityReward();
	}

	void CleanupProductivityReward()
	{
		isProductivityRewardInProgress = false;
		productivityRewardFingerId = -1;
	}

	void ModifyOthersFixCoin () {
		for(int i=0; i<roomControllers.Count; i++) {
			// The i-th modifier goes to the i-th room in id order, so each modifier array needs an
			// entry for every room.
			roomControllers[i].OnModifyFixCoin(roomState.GetFixCoinModifiers() [i]);
		}
	}

	void ModifyOthersProductivity () {
		for(int i=0; i<roomControllers.Count; i++) {
			roomControllers[i].OnModifyProductivity(roomState.GetProductivityModifiers() [i]);
		}
	}

	public void OnModifyFixCoin (BigInteger fixCoinDelta) {

		isRoomActive = true;
		roomState.fixCoinModifier += roomState.GetBoostedFixCoinDelta(fixCoinDelta);
		// Keeps the modifier between minus base and twice base, so the fix coin stays between 0
		// and three times base. With base 10, a modifier of 25 becomes 20 and one of -12 becomes
		// -10.
		if (roomState.GetFixCoinBase() + roomState.fixCoinModifier < 0) {
			roomState.fixCoinModifier = - roomState.GetFixCoinBase();
		}
		if (roomState.GetFixCoinBase() * 2 < roomState.fixCoinModifier) {
			roomState.fixCoinModifier = 2 * roomState.GetFixCoinBase();
		}
		// The clamped value becomes the starting point for later depletion.
		roomState.fixCoinModifierDepletionStart = roomState.fixCoinModifier;
		roomUI.UpdateFixCoin(roomState.GetFixCoin());
	}

	public void OnModifyProductivity (int productivityDelta) {
		isRoomActive = true;
		roomState.productivity = Mathf.Clamp(roomState.productivity
		                                     + roomState.GetBoostedProductivityDelta(productivityDelta),
		                                     0, roomState.GetProductivityTargetAmount());
		// Filling the bar resets the fix-coin modifier to zero and refreshes its display.
		if(roomState.productivity == roomState.GetProductivityTargetAmount())
		{
			roomState.fixCoinModifier = 0;
			UpdateBasicInfoUI();
		}
		OnProductivityUpdate();
	}

	IEnumerator ConvergeToDefaultsPerSecond() {
		// Wait some time so that it doesn't converge the stuffs to defaults from the beginning
		yield return new WaitForSeconds(0.7f);
		while (true) {
			// Each pass assumes the room is idle; any activity in the next three seconds sets
			// isRoomActive and skips decay for that pass.
			isRoomActive = false;
			yield return StartCoroutine(WaitForSecondsWithNoUserInput());
			// After three quiet seconds, decay runs once per second until activity returns.
			while (!isRoomActive) {
				ConvergeFixCoinToDefault();
				ConvergeProductivityToDefault();
				yield return new WaitForSeconds(1f);
			}
		}
	}

	IEnumerator WaitForSecondsWithNoUserInput () {
		for(int i=0; i<NO_USER_INPUT_WAIT_TIME; i++) {
			yield return new WaitForSeconds (1f);
			if (isRoomActive) {
				break;
			}
		}
		yield break;
	}

	void ConvergeFixCoinToDefault() {
		// Moves the modifier toward zero by the depletion rate without crossing it. With a rate of
		// 2, -5 becomes -3, while -1 would reach +1 and is clamped to 0; positive values mirror
		// this.
		if (roomState.fixCoinModifier < 0) {
			roomState.fixCoinModifier = BigInteger.Clamp(
				roomState.fixCoinModifier + roomState.GetFixCoinModifierDepletionPerSecond(),
				roomState.fixCoinModifier,
				0
				);
		} else {
			roomState.fixCoinModifier = BigInteger.Clamp(
				roomState.fixCoinModifier - roomState.GetFixCoinModifierDepletionPerSecond(),
				0,
				roomState.fixCoinModifier
				);
		}
		roomUI.UpdateFixCoin(roomState.GetFixCoin());
	}
	void ConvergeProductivityToDefault() {
		// Productivity drains by its per-second rate but never drops below 0.
		roomState.productivity = Mathf.Clamp(roomState.productivity - roomState.GetProductivityDepletionPerSecond(), 0, roomState.GetProductivityTargetAmount());
		OnProductivityUpdate();
	}

	public void OnUpgrade()
	{
		if(CanUpgrade())
		{
			// The cost is paid before Upgrade raises the level, so the price charged is that of
			// the current level.
			CurrencyController.ModifyCoin (-roomState.GetUpgradeCost());
			Upgrade ();
		}
	}

	public bool CanUpgrade()
	{
		// Requires both enough coin for the cost and a further level.
		return CurrencyController.IsCoinDeltaAvailable(-roomState.GetUpgradeCost())
			&& roomState.HasNextLevel();
	}

	public void Upgrade(int upgradeCount = 1) {
		// Only OnUpgrade charges coin; calling Upgrade directly raises the level by upgradeCount
		// for free.
		roomState.level += upgradeCount;
		onRoomUpgraded();
		AnalyticsManager.LogRoomUpgrade (roomState);
		roomState.ResetRecordedTimes();
		UpdateLevelUI();
		UpdateBasicInfoUI();
		PlayRoomLevelUpGFX();
	}

	private void PlayRoomLevelUpGFX()
	{
		// When new graphic elements appear at this level, they are either revealed through the
		// zoom cinematic or spawned at once, depending on the setting; otherwise only the shared
		// level-up effect plays.
		if(0 < roomState.GetNewActiveGFXs().Count)
		{
			if(SettingsUI.ShouldPlayUpgradeZoomAnimation())
			{
				StartCoroutine(PlayRoomLevelUpGFXZoomAnimated());
			}
			else
			{
				SpawnNewActiveGFXElements();
			}
		}
		else
		{
			commonRoomUIEffects.OnRoomLevelUp(id, roomGFX.RoomEffectPosition);
		}
	}

	private IEnumerator PlayRoomLevelUpGFXZoomAnimated()
	{
		// The zoom button is looked up by object name on every call.
		ZoomButton roomZoomButton = GameObject.Find("RoomZoomButton").GetComponent<ZoomButton>();
		roomZoomButton.ZoomInAndOutCinematic(id, UseSpecialZoomCamera());
		// The new elements are spawned one second after the zoom starts.
		yield return new WaitForSeconds(1);
		SpawnNewActiveGFXElements();
	}

	private bool UseSpecialZoomCamera()
	{
		// The special zoom camera is used only for room id 1, and only when a new element's name
		// contains the garage car prefix.
		if(id == 1)
		{
			List<string> newGFXs = roomState.GetNewActiveGFXs();
			for(int i = 0; i < newGFXs.Count; i++)
			{
				if(newGFXs[i].Contains("room_garage_car_"))
				{
					return true;
				}
			}
		}

		return false;
	}

	private void SpawnNewActiveGFXElements()
	{
		roomGFX.SetActiveGFX(roomState.GetActiveGFX());
		roomGFX.OnNewElementsActivated(roomState.GetNewActiveGFXs());
	}

	public bool CanStartProjectInRoom
	{
		get
		{
			return canStartProjectInRoom;
		}
		set
		{
			// Buttons are refreshed only when the value actually changes.
			if(canStartProjectInRoom != value)
			{
				canStartProjectInRoom = value;
				roomUI.SetActiveButtons(isProjectActive, canStartProjectInRoom, CanUpgrade());
			}
		}
	}

	public void OnProjectStartButtonClicked()
	{
		ProjectController.instance.StartProject();
	}

	public void OnProjectStarted(ProjectData pd) {
		// Project events reach every room, but only the room matching the project's
		// requirementRoomId reacts.
		if (pd.requirementRoomId == id) {
			isProjectActive = true;
			roomGFX.OnRoomProjectStarted();
		}
	}

	public void OnProjectFailed(ProjectData pd) {
		if (pd.requirementRoomId == id) {
			isProjectActive = false;
			roomGFX.OnRoomProjectFailed();
		}
	}
	
	public void OnProjectCompleted(ProjectData pd) {
		if (pd.requirementRoomId == id) {
			isProjectActive = false;
			roomGFX.OnProjectCompleted();
		}
	}

	void EarnCoin (BigInteger coin, Vector3 touchWorldPosition, CoinSource source)
	{
		// While a project is active here, coins fund the project and are shown as project coins;
		// otherwise they go to the wallet under the given source.
		if (isProjectActive) {
			ProjectController.AddCoinToProject (coin);
			CurrencyController.OnCoinCollectedAt (coin, touchWorldPosition, CoinSource.Project);
		} else {
			CurrencyController.ModifyCoin (coin);
			CurrencyController.OnCoinCollectedAt (coin, touchWorldPosition, source);
			CurrencyController.OnCoinEarnedFromRoom(coin);
		}
	}

	public int GetHiredCharacterCount()
	{
		return roomState.hiredCharacters.Count;
	}

	public static bool AreRoomsCrowded()
	{
		// Crowded means at least one room has more than two hired characters.
		return roomControllers.Any(r => 2 < r.GetHiredCharacterCount());
	}

	public bool IsCharacterAvailableInRoom(string characterName)
	{
		return roomState.GetAvailableCharacters().Contains(characterName);
	}

	public bool IsCharacterHired(string characterName)
	{
		return roomState.hiredCharacters.Contains(characterName);
	}

	public string GetNextAvailableCharacterName()
	{
		// Returns the first available character not yet hired, or null when all are hired.
		foreach(string character in roomState.GetAvailableCharacters())
		{
			if(!roomState.hiredCharacters.Contains(character))
			{
				return character;
			}
		}
		return null;
	}

	public List<string> GetAvailableCharacterNames()
	{
		List<string> availableNames = new List<string>();
		foreach(string character in roomState.GetAvailableCharacters())
		{
			if(!roomState.hiredCharacters.Contains(character))
			{
				availableNames.Add(character);
			}
		}
		return availableNames;
	}

	public static BigInteger GetFixCoinBaseAllRoomAverage()
	{
		BigInteger fixCoinBaseSum = new BigInteger(0);
		foreach(RoomController room in roomControllers)
		{
			fixCoinBaseSum += room.roomState.GetFixCoinBase();
		}
		// BigInteger division truncates: bases 10, 10 and 11 average to 31 / 3 = 10.
		return fixCoinBaseSum / roomControllers.Count;
	}
	
	public static void OnCharacterHired(string characterName)
	{
		foreach(RoomController room in roomControllers)
		{
			// A character can be available in several rooms and is hired in each of them.
			if(room.IsCharacterAvailableInRoom(characterName))
			{
				room.roomState.HireCharacter(characterName);
				room.UpdateCharacterGFX();
			}
		}
	}

	private void UpdateCharacterGFX()
	{
		roomGFX.SetActiveCharacters(roomState.hiredCharacters);
		// Plays the hire effect for each newly hired character, then clears that list so the
		// effect does not repeat on a later call.
		foreach(string character in roomState.newHiredCharacters)
		{
			roomGFX.OnNewCharacterHired(character);
		}
		roomState.ClearNewHiredCharacters();
	}

}
