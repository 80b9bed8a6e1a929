// Stand-in for the Unity engine's MonoBehaviour: a script the frame loop sends its messages to (Awake, OnEnable, Start, Update...), with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awakeSent, startSent, enableSent;
		/// <summary>This script's Update and FixedUpdate, if it has them (bound before its Start).</summary>
		internal Action updateCall, fixedUpdateCall;

		/// <summary>Runs the routine to its first yield now, then on from the frame loop. Not on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		/// <summary>Stops the coroutine running this very enumerator (a fresh enumerator matches nothing).</summary>
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
	}
}
