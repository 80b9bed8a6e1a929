// Stand-in for the Unity engine's Animator, Animation and clips: parameters, and clips played by name that fire their events by SendMessage as time passes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public int intParameter;
		public float floatParameter;
		public Object objectReferenceParameter;

		/// <summary>The parameter a receiving method of that parameter type gets.</summary>
		internal object ParameterFor(Type type)
		{
			if (type == typeof(string)) return stringParameter;
			if (type == typeof(int)) return intParameter;
			if (type == typeof(float)) return floatParameter;
			if (type == typeof(AnimationEvent)) return this;
			return objectReferenceParameter;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public sealed class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	/// <summary>One clip playing once from the start; its events go to the object's scripts as (scaled) time passes.</summary>
	[Serializable]
	sealed class ClipPlayback
	{
		AnimationClip playing;
		float clipTime;

		public void Play(AnimationClip clip)
		{
			playing = clip;
			clipTime = 0f;
		}

		/// <summary>Events from the old time up to the new one fire, and all left when the clip ends.</summary>
		public void Advance(GameObject go, float deltaTime)
		{
			if (playing == null || !go.activeInHierarchy) return;
			AnimationClip clip = playing;
			float from = clipTime, to = clipTime + deltaTime;
			bool ends = to >= clip.length;
			clipTime = to;
			if (ends) playing = null;
			foreach (AnimationEvent e in clip.events.OrderBy(e => e.time))
				if (e.time >= from && (e.time < to || ends && e.time <= clip.length) && go.activeInHierarchy)
					go.SendMessage(e.functionName, e);
		}
	}

	/// <summary>Parameters are kept; a trigger, CrossFade or Play names a state, and the controller's clip of that name plays, at the animator's speed.</summary>
	public sealed class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly ClipPlayback playback = new ClipPlayback();

		public void SetTrigger(string name)
		{
			if (!Play(name)) parameters[name] = true;
		}

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		bool Play(string stateName)
		{
			AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == stateName);
			if (clip == null) return false;
			parameters.Remove(stateName);
			playback.Play(clip);
			return true;
		}

		internal void Advance(float deltaTime) { if (enabled) playback.Advance(gameObject, deltaTime * speed); }
	}

	/// <summary>The legacy Animation component: Play plays its clip.</summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly ClipPlayback playback = new ClipPlayback();

		public bool Play()
		{
			if (clip != null) playback.Play(clip);
			return clip != null;
		}

		internal void Advance(float deltaTime) { if (enabled) playback.Advance(gameObject, deltaTime); }
	}
}
