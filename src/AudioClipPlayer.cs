using UnityEngine;

/// <summary>
/// A clip kept on an object, played and stopped from code; a zoom camera's clip is its loop.
/// </summary>
public class AudioClipPlayer : MonoBehaviour {
	public AudioClip audioClip;

	private AudioSource audioSource;

	/// <summary>
	/// Plays the clip once, stopping an earlier play, at normal pitch plus extraPitch.
	/// </summary>
	public void PlayClip(float extraPitch = 0f) {
		StopClip();
		audioSource = AudioManager.PlayStoppableSound(audioClip, false);
		if (audioSource) {
			audioSource.pitch = 1f + extraPitch;
		}
	}

	public void StopClip() {
		AudioManager.StopStoppableSound(audioSource);
		audioSource = null;
	}
}
