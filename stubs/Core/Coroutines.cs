// Stand-in for the Unity engine's coroutine types: YieldInstruction, WaitForSeconds, Coroutine and AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>Resumes once scaled Time.time has moved on by the seconds, at the earliest the next frame.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Progress of a scene load; done at the end of the frame that asked for it.</summary>
	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object waitFor;
		int yieldFrame;
		float resumeTime;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			Engine.coroutines.Add(c);
			c.Resume();
			return c;
		}

		/// <summary>Whether what the routine last yielded lets it go on now: null waits a frame, a nested routine until it ends, WWW and AsyncOperation until done.</summary>
		internal bool Ready
		{
			get
			{
				switch (waitFor)
				{
					case Coroutine nested: return nested.done;
					case WWW www: return www.isDone;
					case AsyncOperation op: return op.isDone;
					case WaitForSeconds _: return Time.frameCount > yieldFrame && Time.time >= resumeTime;
					default: return Time.frameCount > yieldFrame;
				}
			}
		}

		/// <summary>Runs the routine to its next yield; exceptions are logged and end it.</summary>
		internal void Resume()
		{
			while (!done)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (!more) { Finish(); return; }
				waitFor = routine.Current;
				yieldFrame = Time.frameCount;
				if (waitFor is IEnumerator nested) waitFor = Start(owner, nested);
				if (waitFor is WaitForSeconds w) resumeTime = Time.time + w.seconds;
				// A nested routine that already ended lets this one go on at once.
				if (!(waitFor is Coroutine c && c.done)) return;
			}
		}

		/// <summary>Ends the routine; one that waits for it goes on at once.</summary>
		void Finish()
		{
			done = true;
			foreach (Coroutine waiting in Engine.coroutines.ToArray())
				if (waiting.waitFor == this && !waiting.done) waiting.Resume();
		}
	}
}
