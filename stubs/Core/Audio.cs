// Stand-in for the Unity engine's audio: AudioClip and AudioSource hold state only; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;
	}

	/// <summary>A started clip counts as playing until its length has passed in (unscaled) time, or until stopped if it loops.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		bool started;
		float endTime;

		public bool isPlaying { get { return started && (loop || Time.realtimeSinceStartup <= endTime); } }

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			started = clip != null;
			endTime = Time.realtimeSinceStartup + delay + (clip != null ? clip.length / pitch : 0f);
		}

		/// <summary>Plays over whatever the source plays: nothing to hear, and the source's own state is unchanged.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public void Stop() { started = false; }
	}
}
