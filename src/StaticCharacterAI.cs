/*
 * Plays looping idle animations on a character that does not move, and lets other code switch it
 * to working, cheering or panicking. DoRandomIdles repeatedly picks a random idle index and maps
 * it onto the IdleBlend parameter. It then waits that clip's length, adjusted for the animator
 * speed. Speed changes from the public methods carry over into the next idle wait.
 */
using UnityEngine;
using System.Collections;

public class StaticCharacterAI : MonoBehaviour {
	#region Editor functions

	[Header("Idle")]
	public bool randomIdleSpeed = false;
	public float idleSpeedMin = 0.5f;
	public float idleSpeedMax = 1.5f;

	[Header("Working")]
	public bool canWork = false;
	public float workingSpeedMax = 4.0f;

	[Header("Cheering")]
	public bool canCheer = false;

	#endregion Editor functions


	#region Private variables

	private Animator animatorController;

	private AnimationClip[] allAnimationClips;
	private int currentIdleClipIndex = 0;
	private int idleClipCount = 0;

	/// <summary>
	/// Counts all clips minus one for working and one for cheering when enabled. The first
	/// idle-count clips are then treated as the idle clips.
	/// </summary>
	private int IdleClipCount{
		get{
			if(idleClipCount == 0){
				allAnimationClips = animatorController.runtimeAnimatorController.animationClips;
				// Computed once and cached, because 0 means "not yet counted". The clip array is
				// filled here, so GetCurrentIdleClipLength depends on this having run.
				idleClipCount = allAnimationClips.Length;
				if(canWork){
					idleClipCount--;
				}
				if(canCheer){
					idleClipCount--;
				}
			}
			return idleClipCount;
		}
	}

	#endregion Private variables


	#region Mono

	void Awake(){
		animatorController = GetComponentInChildren<Animator>();
	}

	void Start(){
		StartCoroutine(DoRandomIdles());
	}

	private IEnumerator DoRandomIdles(){
		while (true) {
			StartRandomIdle();
			yield return new WaitForSeconds(GetCurrentIdleClipLength());
		}
	}

	/// <summary>
	/// Example: 3 idle clips give a divisor of 0.5, so IdleBlend is 0, 0.5 or 1. A single clip
	/// gives a divisor of 0, so the blend stays 0.
	/// </summary>
	private void StartRandomIdle(){
		currentIdleClipIndex = Random.Range(0, IdleClipCount);
		float divisor = 0.0f;
		if(1 < IdleClipCount){
			divisor = 1.0f / (IdleClipCount - 1);
		}

		if(randomIdleSpeed){
			animatorController.speed = Random.Range(idleSpeedMin, idleSpeedMax);
		}
		animatorController.SetFloat ("IdleBlend", currentIdleClipIndex * divisor);
	}

	/// <summary>
	/// Divides by speed so faster playback waits less. Example: a 2 s clip at speed 1.5 waits about
	/// 1.33 s.
	/// </summary>
	private float GetCurrentIdleClipLength(){
		return allAnimationClips[currentIdleClipIndex].length / animatorController.speed;
	}

	#endregion Mono


	#region Public functions

	/// <summary>
	/// Example: working speed 5 with max 4 gives animator speed 21; working speed 0 gives 1. forced
	/// bypasses canWork.
	/// </summary>
	public void UpdateWorkingSpeed(float workingSpeed, bool forced = false) {
		if(canWork || forced){
			animatorController.SetFloat ("WorkingSpeed", workingSpeed);
			animatorController.speed = 1 + workingSpeed * workingSpeedMax;
		}
	}

	public void Cheer() {
		// Speed returns to 1 even when cheering is disabled, which clears any working or random
		// idle speed.
		animatorController.speed = 1;
		if(canCheer){
			animatorController.SetTrigger ("Cheer");
		}
	}

	public void SetPanicking(bool isPanicking){
		animatorController.speed = 1;
		animatorController.SetBool ("IsPanicking", isPanicking);
	}

	#endregion Public functions
}
