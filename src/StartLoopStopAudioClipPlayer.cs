using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a sound in three parts: the start clip, then the loop clip for loopDuration seconds, then
/// the stop clip. Playing again restarts it.
/// </summary>
public class StartLoopStopAudioClipPlayer : MonoBehaviour {
	public AudioClip startClip;
	public AudioClip loopClip;
	public AudioClip stopClip;
	public float loopDuration = 1f;

	private AudioSource loopAudioSource;

	public void Play() {
		StopAllCoroutines();
		AudioManager.StopStoppableSound(loopAudioSource);
		StartCoroutine(PlayParts());
	}

	private IEnumerator PlayParts() {
		AudioManager.PlayClip(startClip);
		float startLength = startClip ? startClip.length : 0f;
		loopAudioSource = AudioManager.PlayStoppableSound(loopClip, true, 1f, startLength);
		yield return new WaitForSeconds(startLength + loopDuration);
		AudioManager.StopStoppableSound(loopAudioSource);
		loopAudioSource = null;
		AudioManager.PlayClip(stopClip);
	}
}
