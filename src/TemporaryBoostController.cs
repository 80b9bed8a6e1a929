/*
 * Keeps at most one temporary boost per target parameter, in a dictionary owned by GameState, and
 * runs a per-frame timer coroutine for each started boost. Adding a boost for a parameter that is
 * already boosted replaces the old one with a boost that has the capped sum of both percentages
 * and the new duration. A timer starts when a boost is registered already started, as with boosts
 * restored in Start, or when its widget is clicked. When elapsed time reaches the duration,
 * listeners are told, and the boost is removed from all three dictionaries and from the UI.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TemporaryBoostController : MonoBehaviour {

	/// <summary>
	/// Elapsed and total seconds of one boost, passed to the UI's progress display.
	/// </summary>
	private class TimeProgress
	{
		public TimeProgress(float current, float goal)
		{
			Current = current;
			Goal = goal;
		}

		public float Current
		{
			get; set;
		}

		public float Goal
		{
			get; private set;
		}
	}

	/// <summary>
	/// Cap on the summed percentage, which lets a boost add at most ten times the base value.
	/// </summary>
	private const int BOOST_MAX_PERCENTAGE = 1000;

	static TemporaryBoostController _instance;
	public static TemporaryBoostController instance {
		get {
			// Found in the scene on first access and then cached.
			if (_instance == null) {
				_instance = FindObjectOfType<TemporaryBoostController> ();
			}
			return _instance; 
		}
	}
	
	public delegate void TemporaryBoostActivated(TemporaryBoostState temporaryBoostState);
	public delegate void TemporaryBoostFinished(TemporaryBoostState temporaryBoostState);
	public static event TemporaryBoostActivated onTemporaryBoostActivated = delegate{};
	public static event TemporaryBoostFinished onTemporaryBoostFinished = delegate{};
	Dictionary<BoostData.TargetParameter, TemporaryBoostState> boostStatesByTargetParameter;
	Dictionary<TemporaryBoostState, Coroutine> coroutinesByState;
	Dictionary<TemporaryBoostState, TimeProgress> timeProgressesByState;

	TemporaryBoostUI temporaryBoostsUI;

	void Awake () {
		GameController.onGameViewChanged += HandleOnViewChanged;
		coroutinesByState = new Dictionary<TemporaryBoostState, Coroutine>();
		timeProgressesByState = new Dictionary<TemporaryBoostState, TimeProgress>();
		BindWithModel();
		BindWithUI();
	}

	void OnDestroy () {
		GameController.onGameViewChanged -= HandleOnViewChanged;
	}

	void HandleOnViewChanged ()
	{
		temporaryBoostsUI.TweenVertical(GameController.gameViewType);
	}

	void Start()
	{
		foreach(KeyValuePair<BoostData.TargetParameter, TemporaryBoostState> entry in boostStatesByTargetParameter)
		{
			TemporaryBoostState boost = entry.Value;
			// Boosts loaded from the saved state are shown without the widget fly-in, and their
			// timers resume if they had started.
			instance.RegisterAndDisplayBoost (boost, Vector3.zero, false);
		}
	}

	void BindWithModel () {
		boostStatesByTargetParameter = GameState.instance.temporaryBoostStatesByTargetParameter;
	}
	
	void BindWithUI () {
		temporaryBoostsUI = FindObjectOfType<TemporaryBoostUI>();
		temporaryBoostsUI.SetController(this);
	}
	
	public static int GetBoostValueSum(BoostData.TargetParameter targetParameter, int baseValue) {
		// Only a started boost counts: base 50 at 150 percent adds 75, while a registered but
		// unstarted boost adds 0. Integer division truncates.
		if (instance.boostStatesByTargetParameter.ContainsKey(targetParameter) 
		    && instance.boostStatesByTargetParameter[targetParameter].HasStarted) {
			return baseValue * instance.boostStatesByTargetParameter[targetParameter].Percentage / 100;
		}
		return 0;
	}

	public static BigInteger GetBoostValueSum(BoostData.TargetParameter targetParameter, BigInteger baseValue) {
		BigInteger sum = new BigInteger(0);
		if (instance.boostStatesByTargetParameter.ContainsKey(targetParameter) 
		    && instance.boostStatesByTargetParameter[targetParameter].HasStarted) {
			sum = baseValue * instance.boostStatesByTargetParameter[targetParameter].Percentage / 100;
		}
		return sum;
	}

	public static void AddTemporaryBoost (TemporaryBoostData boostData, Vector3 widgetAnimationStartPosition) {
		bool boostAlreadyExistsWithTargetParameter = instance.boostStatesByTargetParameter.ContainsKey(boostData.targetParameter); 
		TemporaryBoostState boost = new TemporaryBoostState (boostData.targetParameter, boostData.percentage, boostData.duration);
		if (boostAlreadyExistsWithTargetParameter) {
			TemporaryBoostState oldBoost = instance.boostStatesByTargetParameter[boost.TargetParameter];
			// The old boost is removed first, which stops its timer and frees the key for the Add
			// below.
			instance.CleanupBoost(oldBoost);
			boost = instance.AccumulateAndRefreshBoosts (oldBoost, boost);
		}
		instance.boostStatesByTargetParameter.Add(boost.TargetParameter, boost);
		instance.RegisterAndDisplayBoost (boost, widgetAnimationStartPosition, boostAlreadyExistsWithTargetParameter);
	}
	
	public void OnTempBoostClicked(BoostData.TargetParameter targetParameter)
	{
		TemporaryBoostState boost = boostStatesByTargetParameter[targetParameter];
		
		// The coroutine map keeps a second click from starting another timer.
		if(!coroutinesByState.ContainsKey(boost))
		{
			coroutinesByState.Add (boost, StartCoroutine (BoostTimer (boost)));
			boost.StartEffect();
			onTemporaryBoostActivated (boost);
			AnalyticsManager.LogTemporaryBoostStarted (boost);
			AchievementsController.IncrementAchievement(AchievementData.AchievementName.UseBoosts);
			temporaryBoostsUI.UpdateBoostWidgetInfo (boost);
		}
	}
	
	TemporaryBoostState AccumulateAndRefreshBoosts (TemporaryBoostState oldBoost, TemporaryBoostState newBoost)
	{
		// Percentages add up to the cap, so 600 plus 500 gives 1000; the old remaining time is
		// dropped in favour of the new duration.
		int sumPercentage = oldBoost.Percentage + newBoost.Percentage;
		sumPercentage = Mathf.Min (sumPercentage, BOOST_MAX_PERCENTAGE);

		return new TemporaryBoostState(
			oldBoost.TargetParameter, 
			sumPercentage, 
			newBoost.Duration
		);
	}
	
	void RegisterAndDisplayBoost (TemporaryBoostState boost, Vector3 widgetAnimationStartPosition, bool boostAlreadyExistsWithTargetParameter) {
		// Progress starts at the boost's elapsed time, so a restored boost resumes where it left
		// off.
		timeProgressesByState.Add (boost, new TimeProgress (boost.GetElapsedTime (), boost.Duration));	
		if (boost.HasStarted) {
			coroutinesByState.Add (boost, StartCoroutine (BoostTimer (boost)));
		}
		// A replaced boost updates the existing widget, while a new parameter gets a new widget.
		if (boostAlreadyExistsWithTargetParameter) {
			instance.temporaryBoostsUI.UpdateBoostWidgetInfo (boost);
		} else {
			instance.temporaryBoostsUI.ShowBoostWidget (boost, widgetAnimationStartPosition);
		}
		temporaryBoostsUI.UpdateTimeProgress(boost, timeProgressesByState [boost].Current, timeProgressesByState [boost].Goal);
	}
	
	IEnumerator BoostTimer (TemporaryBoostState boostState) {
		// Each step waits one frame before updating, so even a zero-length boost runs one step.
		do
		{
			yield return null;
			boostState.Update();
			float currentProgress = boostState.GetElapsedTime();
			timeProgressesByState[boostState].Current = currentProgress;
			temporaryBoostsUI.UpdateTimeProgress (boostState, currentProgress, timeProgressesByState [boostState].Goal);
		} while (timeProgressesByState[boostState].Current < timeProgressesByState[boostState].Goal);

		// Progress is pinned at the goal and the UI bar is reset, and the finished event fires
		// before the boost leaves the dictionaries.
		timeProgressesByState[boostState].Current = timeProgressesByState[boostState].Goal;
		temporaryBoostsUI.UpdateTimeProgress (boostState, 0, 0);
		onTemporaryBoostFinished (boostState);

		CleanupBoost (boostState);
		temporaryBoostsUI.RemoveBoostWidget (boostState);
	}
	
	void CleanupBoost (TemporaryBoostState boostState) {
		boostStatesByTargetParameter.Remove (boostState.TargetParameter);
		// Only started boosts have a timer to stop; unstarted ones are simply dropped from the
		// dictionaries.
		if (boostState.HasStarted) {
			StopCoroutine (coroutinesByState [boostState]);
			coroutinesByState.Remove (boostState);
		}
		timeProgressesByState.Remove (boostState);
	}
}
