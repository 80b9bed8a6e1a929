using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The level 17 explosion: the player pushes the plunger, the building blows up, then the callback
/// given to Play runs.
/// </summary>
public class ExplosionCutsceneController : MonoBehaviour {
	/// <summary>
	/// Its "Explosion" trigger plays the blast.
	/// </summary>
	public Animator explosionAnimator;
	public float explosionLength = 4f;

	CutsceneUI cutsceneUI;
	Action onFinished;
	bool isWaitingForPlunger;

	void Awake() {
		cutsceneUI = GameObject.FindObjectOfType<CutsceneUI>();
	}

	/// <summary>
	/// Shows the plunger and waits for the player to push it.
	/// </summary>
	public void Play(Action onFinished) {
		this.onFinished = onFinished;
		isWaitingForPlunger = true;
		cutsceneUI.SetExplosionUIActive(true);
	}

	/// <summary>
	/// The plunger calls this on every frame it is pushed past its activation point, so only the
	/// first call after Play counts.
	/// </summary>
	public void StartExplosion() {
		if (!isWaitingForPlunger) {
			return;
		}
		isWaitingForPlunger = false;
		StartCoroutine(ExplodeAnimated());
	}

	IEnumerator ExplodeAnimated() {
		cutsceneUI.SetExplosionUIActive(false);
		explosionAnimator.SetTrigger("Explosion");
		yield return new WaitForSeconds(explosionLength);
		onFinished();
	}
}
