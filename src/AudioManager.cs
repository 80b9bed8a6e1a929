using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. Volumes are 0 to 1, kept in PlayerPrefs, and apply to
/// sounds started after a change. Without an AudioManager in the scene nothing plays.
/// </summary>
public class AudioManager : MonoBehaviour {
	private const string MUSIC_VOLUME_KEY = "MusicVolume";
	private const string SFX_VOLUME_KEY = "SfxVolume";

	private static AudioManager _instance;
	public static AudioManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<AudioManager>();
			}
			return _instance;
		}
	}

	public AudioSource musicAudioSource;
	public AudioSource sfxAudioSource;

	/// <summary>
	/// The music stays silent until this time, set by clips that mute it.
	/// </summary>
	private float musicMutedUntil;

	public static float MusicVolume {
		get { return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1f); }
		set { PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value); }
	}

	public static float SfxVolume {
		get { return PlayerPrefs.GetFloat(SFX_VOLUME_KEY, 1f); }
		set { PlayerPrefs.SetFloat(SFX_VOLUME_KEY, value); }
	}

	void Start() {
		musicAudioSource.loop = true;
		musicAudioSource.volume = MusicVolume;
		musicAudioSource.Play();
	}

	void Update() {
		musicAudioSource.volume = Time.time < musicMutedUntil ? 0f : MusicVolume;
	}

	/// <summary>
	/// Plays the clip once. With muteMusic the music is silent for muteMusicDuration seconds, or for
	/// the clip's length when that is negative; a volume of 0 only mutes the music.
	/// </summary>
	public static void PlayClip(AudioClip clip, float volume = 1f, bool muteMusic = false, float muteMusicDuration = -1f) {
		if (clip == null || instance == null) {
			return;
		}

		instance.sfxAudioSource.PlayOneShot(clip, volume * SfxVolume);
		if (muteMusic) {
			float duration = muteMusicDuration < 0 ? clip.length : muteMusicDuration;
			instance.musicMutedUntil = Mathf.Max(instance.musicMutedUntil, Time.time + duration);
		}
	}

	/// <summary>
	/// Plays the clip on an AudioSource of its own, which the caller stops with StopStoppableSound.
	/// Gives null when there is no clip.
	/// </summary>
	public static AudioSource PlayStoppableSound(AudioClip clip, bool loop = true, float volume = 1f, float delay = 0f) {
		if (clip == null || instance == null) {
			return null;
		}

		AudioSource audioSource = instance.gameObject.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.loop = loop;
		audioSource.volume = volume * SfxVolume;
		audioSource.PlayDelayed(delay);
		return audioSource;
	}

	/// <summary>
	/// Stops and removes the source; null or an already stopped one is ignored.
	/// </summary>
	public static void StopStoppableSound(AudioSource audioSource) {
		if (audioSource) {
			audioSource.Stop();
			Destroy(audioSource);
		}
	}
}
