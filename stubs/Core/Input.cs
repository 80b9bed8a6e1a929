// Stand-in for the Unity engine's Input: touches, the mouse and keys as the host sets them (Engine.TouchDown etc.).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		/// <summary>A finger, mouse button or key as the host holds it; its phase is worked out once a frame.</summary>
		internal sealed class Pointer
		{
			public int id;
			public Vector2 position, reported, delta;
			public bool fresh = true, released;
			public TouchPhase phase;

			/// <summary>Began on its first frame, then Moved or Stationary, Ended the frame after release; false once gone.</summary>
			public bool NextFrame()
			{
				if (!fresh && phase == TouchPhase.Ended) return false;
				delta = fresh ? Vector2.zero : position - reported;
				phase = fresh ? TouchPhase.Began : released ? TouchPhase.Ended : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				fresh = false;
				reported = position;
				return true;
			}

			public bool held { get { return !fresh && phase != TouchPhase.Ended; } }
		}

		internal static readonly List<Pointer> fingers = new List<Pointer>();
		internal static readonly List<Pointer> keys = new List<Pointer>();
		internal static Pointer mouseButton;
		static Touch[] current = new Touch[0];
		static Pointer mouse;
		static Vector3 lastMousePosition;

		internal static void NextFrame()
		{
			fingers.RemoveAll(p => !p.NextFrame());
			keys.RemoveAll(p => !p.NextFrame());
			if (mouseButton != null && !mouseButton.NextFrame()) mouseButton = null;
			current = fingers.Select(p => new Touch { fingerId = p.id, position = p.position, deltaPosition = p.delta, phase = p.phase }).ToArray();
			// As on a device, the first touch drives the mouse when the mouse itself is not pressed.
			mouse = mouseButton ?? fingers.FirstOrDefault();
			if (mouse != null) lastMousePosition = mouse.position;
		}

		internal static Pointer Find(List<Pointer> list, int id) { return list.Find(p => p.id == id && !p.released); }

		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		public static Vector3 mousePosition { get { return lastMousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouse != null && mouse.held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse != null && mouse.phase == TouchPhase.Began; }

		public static bool GetKeyDown(KeyCode key) { return keys.Any(k => k.id == (int)key && k.phase == TouchPhase.Began); }

		/// <summary>Any key or the mouse button (or a touch) held.</summary>
		public static bool anyKey { get { return keys.Any(k => k.held) || GetMouseButton(0); } }
		public static bool anyKeyDown { get { return keys.Any(k => k.phase == TouchPhase.Began) || GetMouseButtonDown(0); } }
	}
}
