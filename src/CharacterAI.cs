/*
 * Drives a wandering character as a loop of weighted random behaviours inside its current room.
 * Entering a room calls OnRoomEntered, which stores the room and rolls the next behaviour. Idling
 * waits and rolls again. Moves run through MoveToPoints, whose finish event calls
 * OnBehaviourFinished. That method uses the stored targetState to start an interest animation or
 * hand off to CharacterRoomChange, and the room change ends in OnRoomEntered again. Game view
 * changes and the character's own project start interrupt the loop: StopAI runs, then the
 * character is placed in a room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class CharacterAI : MonoBehaviour {
	public enum State {
		IDLE, RANDOMMOVE, ACTION, ROOMCHANGE
	}

	/// <summary>
	/// The RoomGFX with this id is the home room. It is used in ROOM view, when this character's
	/// project starts, and when rooms are crowded.
	/// </summary>
	private const int defaultRoomId = 1;

	[Serializable]
	public class BehaviourWeight {
		public State behaviour;
		public float weight;
	}

	[Serializable]
	public class CharacterInterestAction {
		public string interestTrigger;
		public string action;
		public int weight;
	}

	/// <summary>
	/// Weights are relative and need not sum to 1. They are scanned cumulatively in list order.
	/// </summary>
	public List<BehaviourWeight> behaviourWeights;
	/// <summary>
	/// Each interestTrigger is matched against CharacterInterest GameObject names. Each action is
	/// used as both an Animator state name and the clip name for timing.
	/// </summary>
	public List<CharacterInterestAction> interests;
	public float waitTime = 1f;

	private MoveToPoints moveToPoints;
	private CharacterRoomChange characterRoomChange;
	private Animator animatorController;

	private RoomGFXBase room;
	/// <summary>
	/// Set when walking toward an interest, and read when that walk finishes.
	/// </summary>
	private string targetInterestTrigger = string.Empty;
	private State targetState;
	private bool isOnProject;

	void Awake(){
		moveToPoints = GetComponent<MoveToPoints>();
		characterRoomChange = GetComponent<CharacterRoomChange>();
		animatorController = GetComponentInChildren<Animator>();
	}

	void Start () {
		GameController.onGameViewChanged += OnGameViewChanged;
		ProjectController.onProjectStarted += OnProjectStarted;
		ProjectController.onProjectFailed += OnProjectStopped;
		ProjectController.onProjectCompleted += OnProjectStopped;

		// Every finished MoveToPoints path, whatever its purpose, ends up in OnBehaviourFinished.
		moveToPoints.onFinished.Add(new EventDelegate(OnBehaviourFinished));
	}

	void OnDestroy () {
		GameController.onGameViewChanged -= OnGameViewChanged;
		ProjectController.onProjectStarted -= OnProjectStarted;
		ProjectController.onProjectFailed -= OnProjectStopped;
		ProjectController.onProjectCompleted -= OnProjectStopped;
	}

	/// <summary>
	/// Any other view type leaves the character where it is.
	/// </summary>
	public void OnGameViewChanged(){
		switch (GameController.gameViewType) {
		case GameViewType.ROOM:
			InstantlyPlaceInRoom(GetDefaultRoomGFX());
			break;
		case GameViewType.GAMBLING:
			InstantlyPlaceInRoom(FindObjectOfType<GamblingRoomGFX>());
			break;
		}
	}

	/// <summary>
	/// StopAI runs first so that no coroutine or move left from the previous room calls back after
	/// the placement.
	/// </summary>
	public void InstantlyPlaceInRoom(RoomGFXBase roomGFXBase){
		StopAI ();
		characterRoomChange.EnterRoom(roomGFXBase);
	}

	private void StopAI(){
		// Stops this component's idle and action coroutines. The later calls stop walking and any
		// fade or room change in progress.
		StopAllCoroutines();
		moveToPoints.Stop ();
		characterRoomChange.StopAllCoroutines();

		animatorController.SetTrigger("StopAI");
		animatorController.SetFloat("SubAction", 0f);
		animatorController.SetBool("DoingAction", false);
		ChangeLayerTo (SortingLayer.ForegroundCharacters);
		// With targetState at IDLE, a leftover finish event would only start an idle.
		targetState = State.IDLE;
	}

	public void OnRoomEntered(RoomGFXBase nextRoom){
		room = nextRoom;
		StartNextAction();
	}

	private void StartNextAction(){
		targetState = GetNextBehaviour();
		switch(targetState){
		case State.IDLE:
			StartCoroutine(DoIdle());
			break;
		case State.RANDOMMOVE:
			MoveToRandomWaypoint();
			break;
		case State.ACTION:
			MoveToAndDoInterest();
			break;
		case State.ROOMCHANGE:
			ChangeRoomIfCan();
			break;
		}
	}

	/// <summary>
	/// Example: IDLE weight 1 and RANDOMMOVE weight 3 give a total of 4. A roll of 0.5 is below the
	/// first running sum of 1, so IDLE; a roll of 2.7 reaches the sum of 4, so RANDOMMOVE.
	/// </summary>
	private State GetNextBehaviour(){
		float totalWeight = behaviourWeights.Sum(bw => bw.weight);
		float randomWeight = UnityEngine.Random.Range(0, totalWeight);
		float currentLowerWeight = 0.0f; // from left to right

		for(int i = 0; i < behaviourWeights.Count; i++) {
			currentLowerWeight += behaviourWeights[i].weight;
			if (randomWeight < currentLowerWeight) {
				return behaviourWeights[i].behaviour;
			}
		}
		// it should never reach here
		return State.IDLE;
	}

	private IEnumerator DoIdle(){
		yield return new WaitForSeconds(waitTime);
		StartNextAction();
	}
	#region randommove
	/// <summary>
	/// targetState is RANDOMMOVE, so arrival falls to the default branch of OnBehaviourFinished and
	/// starts an idle.
	/// </summary>
	private void MoveToRandomWaypoint(){
		moveToPoints.MoveToPoint(room.GetRandomWaypoint());
	}
	#endregion randommove

	#region action
	private void MoveToAndDoInterest(){
		List<CharacterInterest> interestsInRoom = room.GetFilteredInterests(GetInterestTriggers());
		if(interestsInRoom.Count > 0){
			StartNextInterest(interestsInRoom);
		}
		else{
			// With no usable interest it idles, then rolls again.
			StartCoroutine(DoIdle());
		}
	}

	private List<string> GetInterestTriggers(){
		List<string> interestTriggers = new List<string>();
		interests.ForEach(i => interestTriggers.Add(i.interestTrigger));
		return interestTriggers;
	}

	private void StartNextInterest(List<CharacterInterest> interestsInRoom){
		// Keeps only the configured actions whose trigger names an interest present in the room,
		// in the order of the interests list.
		List<CharacterInterestAction> availableInterests = interests.FindAll(i => interestsInRoom.Any(interestInRoom => interestInRoom.name == i.interestTrigger));
		CharacterInterestAction nextInterestAction = GetRandomWeightedInterest(availableInterests);
		targetInterestTrigger = nextInterestAction.interestTrigger;
		// Walks to the interaction pivot of the first room interest with the chosen name.
		moveToPoints.MoveToPoint(interestsInRoom.Find(i => i.name == nextInterestAction.interestTrigger).interactionPivot.position);
	}

	/// <summary>
	/// The int overload of Random.Range excludes the maximum. Example: weights 2 and 3 give rolls 0
	/// to 4; 0 and 1 pick the first entry, and 2 to 4 pick the second.
	/// </summary>
	private CharacterInterestAction GetRandomWeightedInterest(List<CharacterInterestAction> availableInterests){
		int totalWeight = availableInterests.Sum(i => i.weight);
		float randomWeight = UnityEngine.Random.Range(0, totalWeight);
		float currentLowerWeight = 0.0f; // from left to right

		for(int i = 0; i < availableInterests.Count; i++) {
			currentLowerWeight += availableInterests[i].weight;
			if (randomWeight < currentLowerWeight) {
				return availableInterests[i];
			}
		}
		// it should never reach here
		return availableInterests[UnityEngine.Random.Range(0, availableInterests.Count)];
	}
	#endregion action

	#region roomchange
	private void ChangeRoomIfCan(){
		if(CanChangeRoom()){
			MoveToRoomEntrance();
		}
		else{
			StartCoroutine(DoIdle());
		}
	}

	/// <summary>
	/// Allowed only in ROOM view and off-project. Even then it is refused when rooms are crowded
	/// and the character is already in the home room. For example, crowded while in room 1 gives
	/// false, so the character idles.
	/// </summary>
	private bool CanChangeRoom(){
		bool canChangeRoom = !(RoomController.AreRoomsCrowded() && IsInDefaultRoomGFX());
		return GameController.gameViewType == GameViewType.ROOM && !isOnProject && canChangeRoom;
	}

	private void MoveToRoomEntrance(){
		moveToPoints.MoveToPoint(room.GetEntrancePosition());
	}
	#endregion roomchange

	/// <summary>
	/// Uses the first configured entry with this trigger. The character is forced to face right and
	/// crossfaded almost at once into the action state. It is drawn on the midground layer until
	/// the action ends.
	/// </summary>
	private void DoActionForInterest(string interestTrigger){
		animatorController.SetBool("DoingAction", true);

		CharacterInterestAction focusedInterest = interests.Find(i => i.interestTrigger == interestTrigger);
		string animatorStateName = focusedInterest.action;

		ResetLocalScale();

		animatorController.CrossFade(animatorStateName, 0.01f);

		ChangeLayerTo (SortingLayer.MidgroundCharacters);

		TurnOnBossComputerIfWorking(animatorStateName);

		StartCoroutine(ContinueAfterAction(animatorStateName));
	}

	/// <summary>
	/// Only this state affects the tagged boss computer. It sets working speed 5, forced, so the
	/// computer animates even when its canWork is off.
	/// </summary>
	private void TurnOnBossComputerIfWorking(string animatorStateName){
		if(animatorStateName == "boss@sitting_typing"){
			GameObject boss_computer = GameObject.FindGameObjectWithTag (System.Enum.GetName(typeof(Tag), Tag.BossComputer));
			if (boss_computer) {
				StaticCharacterAI staticCharacterAI = boss_computer.GetComponent<StaticCharacterAI>();
				if(staticCharacterAI){
					staticCharacterAI.UpdateWorkingSpeed(5, true);
				}
			}
		}
	}

	private void ResetLocalScale(){
		Vector3 localScale = gameObject.transform.localScale;
		if(localScale.x < 0){
			localScale.x *= -1;
		}
		gameObject.transform.localScale = localScale;
	}

	/// <summary>
	/// Waits one clip length, then restores the layer, turns the boss computer off after any
	/// action, and idles.
	/// </summary>
	private IEnumerator ContinueAfterAction(string animClipName){
		
		float animClipLength = GetAnimClipLengthForClip(animClipName);
		StartCoroutine(RandomlyWaveIfWorking(animClipName, animClipLength));

		yield return new WaitForSeconds(animClipLength);

		animatorController.SetBool("DoingAction", false);
		ChangeLayerTo (SortingLayer.ForegroundCharacters);
		TurnOffBossComputer();
		StartCoroutine(DoIdle());
	}

	private void ChangeLayerTo(SortingLayer targetSortingLayer){
		GetComponentInChildren<SpriteRenderer>().sortingLayerName = Enum.GetName(typeof(SortingLayer), targetSortingLayer);
	}

	/// <summary>
	/// Returns 0 when no clip has that name, so the action ends at once. The first matching clip
	/// wins.
	/// </summary>
	private float GetAnimClipLengthForClip(string animClipName){
		float animClipLength = 0.0f;
		AnimationClip[] animationClips;
		animationClips = animatorController.runtimeAnimatorController.animationClips;
		for (int i = 0; i < animationClips.Length; i++) {
			if(animationClips[i].name == animClipName){
				animClipLength = animationClips[i].length;
				break;
			}
		}
		return animClipLength;
	}

	private void TurnOffBossComputer(){
		GameObject boss_computer = GameObject.FindGameObjectWithTag (System.Enum.GetName(typeof(Tag), Tag.BossComputer));
		if (boss_computer) {
			StaticCharacterAI staticCharacterAI = boss_computer.GetComponent<StaticCharacterAI>();
			if(staticCharacterAI){
				staticCharacterAI.UpdateWorkingSpeed(0, true);
			}
		}
	}

	/// <summary>
	/// There is a 50% chance to wave, and only while typing. The wave must fit inside the working
	/// clip. Example: working 6 s and waving 2 s means the wave starts 0 to 4 s in and ends by 6 s.
	/// </summary>
	private IEnumerator RandomlyWaveIfWorking(string animClipName, float workingClipLength){
		yield return null; // wait for next frame so that SubAction is turn off first
		if(UnityEngine.Random.Range(0, 2) == 0 && animClipName == "boss@sitting_typing"){
			float wavingClipLength = 0.0f;
			AnimationClip[] animationClips;
			animationClips = animatorController.runtimeAnimatorController.animationClips;
			for (int i = 0; i < animationClips.Length; i++) {
				if(animationClips[i].name == "boss@sitting_waving"){
					wavingClipLength = animationClips[i].length;
					break;
				}
			}
			if(wavingClipLength < workingClipLength){
				float waitBeforeWaving = UnityEngine.Random.Range(0f, workingClipLength - wavingClipLength);
				yield return new WaitForSeconds (waitBeforeWaving);
				animatorController.SetFloat("SubAction", 1.0f);
				yield return new WaitForSeconds (wavingClipLength);
				animatorController.SetFloat("SubAction", 0.0f);
			}
		}
	}

	/// <summary>
	/// The switch reads targetState before it is reset to IDLE. The reset means a later finish with
	/// no new roll only idles.
	/// </summary>
	public void OnBehaviourFinished(){
		switch(targetState){
		case State.ACTION:
			DoActionForInterest(targetInterestTrigger);
			break;
		case State.ROOMCHANGE:
			characterRoomChange.ChangeRoom(GetNextRandomRoomGFX());
			break;
		default:
			StartCoroutine(DoIdle());
			break;
		}
		targetState = State.IDLE;
	}

	/// <summary>
	/// Crowded rooms always send the character home. Otherwise it picks uniformly among RoomGFX
	/// objects other than the current one, which is removed only when its type is exactly RoomGFX.
	/// </summary>
	private RoomGFX GetNextRandomRoomGFX(){
		if(RoomController.AreRoomsCrowded()){
			return GetDefaultRoomGFX();
		}
		List<RoomGFX> roomGFXs = new List<RoomGFX>(FindObjectsOfType<RoomGFX>());
		if(room.GetType() == typeof(RoomGFX)){
			roomGFXs.Remove((RoomGFX)room);
		}
		return roomGFXs[UnityEngine.Random.Range(0, roomGFXs.Count)];
	}

	/// <summary>
	/// Matched by GameObject name. The character is moved home only when it is not already there.
	/// The flag then blocks room changes.
	/// </summary>
	private void OnProjectStarted(ProjectData pd){
		if(pd.character == name){
			if(!IsInDefaultRoomGFX()){
				InstantlyPlaceInRoom(GetDefaultRoomGFX());
			}
			isOnProject = true;
		}
	}

	/// <summary>
	/// An exact type check, so subclasses of RoomGFX never count as the home room.
	/// </summary>
	private bool IsInDefaultRoomGFX(){
		return room.GetType() == typeof(RoomGFX) && ((RoomGFX)room).id == defaultRoomId;
	}

	private RoomGFX GetDefaultRoomGFX(){
		List<RoomGFX> roomGFXs = new List<RoomGFX>(FindObjectsOfType<RoomGFX>());
		return roomGFXs.Find(r => r.id == defaultRoomId);
	}

	/// <summary>
	/// The project data is not checked, so any project failing or completing clears the flag.
	/// </summary>
	private void OnProjectStopped(ProjectData pd){
		isOnProject = false;
	}

}
