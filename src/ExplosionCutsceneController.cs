using System;
using UnityEngine;

/// <summary>
/// The level 17 explosion: the player pushes the plunger, the building blows up, then the callback
/// given to Play runs.
/// </summary>
public class ExplosionCutsceneController : MonoBehaviour {
	public void Play(Action onFinished) {
	}

	public void StartExplosion() {
	}
}
