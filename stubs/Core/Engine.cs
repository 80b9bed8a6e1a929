// Stand-in for the Unity engine's player loop, and the host's handle on it.
//
// Host API (the only members beyond what the game calls; one game per process, state is static):
//   Engine.RegisterScene(index, builder)  builder makes scene index's objects when Application.LoadLevel(index) loads it;
//                                         Awake/OnEnable are held back until it returns. Called outside a frame,
//                                         Application.LoadLevel loads at once, so the host starts with LoadLevel(0).
//   Engine.MakePrefab(root)               (in a builder) takes a built hierarchy out of the scene: no messages, not found
//                                         by Find*; Object.Instantiate copies it.
//   Engine.Step()                         runs one frame of 1/FrameRate simulated seconds.
//   Engine.Advance(seconds)               runs frames until the simulated clock has moved that far, or Quit was asked.
//   Engine.TouchDown/TouchMove/TouchUp    a finger in screen pixels; each frame gives it the phase Began, then Moved or
//                                         Stationary, then Ended the frame after TouchUp. Touches also drive the mouse.
//   Engine.MouseDown/MouseMove/MouseUp    the left mouse button, the same way.
//   Engine.KeyDown/KeyUp                  a key, the same way.
//   Engine.Pause(paused)                  sends OnApplicationPause(paused).
//   Engine.Quit()                         sends OnApplicationQuit to the started scripts, as the player does as it quits.
//   Engine.QuitRequested, OpenedUrls      what Application.Quit and Application.OpenURL recorded.
//   Engine.Objects                        the loaded scene's live GameObjects in creation order (active or not).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public const int FrameRate = 30;

		public static bool QuitRequested { get; internal set; }
		public static readonly List<string> OpenedUrls = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>Every component but Transforms, in creation order.</summary>
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		/// <summary>Started scripts with Update or FixedUpdate, in the order they started.</summary>
		static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		static readonly List<Behaviour> animated = new List<Behaviour>();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static int levelToLoad = -1;
		static AsyncOperation loadOperation;
		static bool inFrame, loading;
		internal static bool building;

		public static void RegisterScene(int index, Action builder) { builders[index] = builder; }

		public static void MakePrefab(GameObject root) { root.asset = true; }

		public static IEnumerable<GameObject> Objects { get { return SceneObjects(); } }

		public static void TouchDown(int fingerId, Vector2 position)
		{
			Input.fingers.Add(new Input.Pointer { id = fingerId, position = position });
		}

		public static void TouchMove(int fingerId, Vector2 position)
		{
			Input.Pointer p = Input.Find(Input.fingers, fingerId);
			if (p != null) p.position = position;
		}

		public static void TouchUp(int fingerId)
		{
			Input.Pointer p = Input.Find(Input.fingers, fingerId);
			if (p != null) p.released = true;
		}

		public static void MouseDown(Vector2 position) { Input.mouseButton = new Input.Pointer { position = position }; }
		public static void MouseMove(Vector2 position) { if (Input.mouseButton != null) Input.mouseButton.position = position; }
		public static void MouseUp() { if (Input.mouseButton != null) Input.mouseButton.released = true; }

		public static void KeyDown(KeyCode key) { Input.keys.Add(new Input.Pointer { id = (int)key }); }

		public static void KeyUp(KeyCode key)
		{
			Input.Pointer p = Input.Find(Input.keys, (int)key);
			if (p != null) p.released = true;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.awakeSent && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.startSent && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationQuit");
		}

		public static void Advance(float seconds)
		{
			int frames = (int)Math.Round(seconds * FrameRate);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>
		/// Start, FixedUpdate for each fixed step the (scaled) clock passed, input and OnMouseDown, Update, coroutines,
		/// animation, then destroys and a requested scene load.
		/// </summary>
		public static void Step()
		{
			inFrame = true;
			Time.NextFrame(1f / FrameRate);
			StartPending();
			while (Time.NextFixedStep())
				foreach (MonoBehaviour mb in updaters.ToArray()) if (mb.fixedUpdateCall != null && Runs(mb)) Run(mb.fixedUpdateCall);
			Input.NextFrame();
			Collider.SendMouseDown();
			StartPending();
			foreach (MonoBehaviour mb in updaters.ToArray()) if (mb.updateCall != null && Runs(mb)) Run(mb.updateCall);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed) c.done = true;
				else if (!c.done && c.Ready) c.Resume();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Behaviour b in animated.ToArray())
			{
				if (b.destroyed) continue;
				(b as Animator)?.Advance(Time.deltaTime);
				(b as Animation)?.Advance(Time.deltaTime);
			}
			FlushDestroyed();
			if (levelToLoad >= 0) LoadNow();
			inFrame = false;
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset); }

		internal static IEnumerable<Component> FindComponents(Type type)
		{
			return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy && !c.gameObject.isAsset);
		}

		static MonoBehaviour[] Behaviours() { return components.OfType<MonoBehaviour>().ToArray(); }

		static bool Runs(MonoBehaviour mb) { return mb.awakeSent && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>Start for each awoken script now enabled on an active object; those with Update or FixedUpdate join the frame loop.</summary>
		static void StartPending()
		{
			if (toStart.Count == 0) return;
			foreach (MonoBehaviour mb in toStart.ToArray())
			{
				if (mb.startSent || !Runs(mb)) continue;
				mb.startSent = true;
				mb.updateCall = Bind(mb, "Update");
				mb.fixedUpdateCall = Bind(mb, "FixedUpdate");
				if (mb.updateCall != null || mb.fixedUpdateCall != null) updaters.Add(mb);
				Call(mb, "Start");
			}
			toStart.RemoveAll(mb => mb.startSent || mb.destroyed);
		}

		static Action Bind(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null || m.ReturnType != typeof(void) ? null : (Action)m.CreateDelegate(typeof(Action), mb);
		}

		static void Run(Action call)
		{
			try { call(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// ---- lifecycle ----

		internal static void Added(Component c)
		{
			components.Add(c);
			if (c is Animator || c is Animation) animated.Add((Behaviour)c);
			if (c is MonoBehaviour mb) WakeUp(mb);
		}

		/// <summary>Awake the first time, then OnEnable when enabled: for objects active in the scene, not while a builder runs.</summary>
		static void WakeUp(MonoBehaviour mb)
		{
			if (building || mb.destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.isAsset) return;
			if (!mb.awakeSent)
			{
				mb.awakeSent = true;
				toStart.Add(mb);
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				Call(mb, "OnEnable");
			}
		}

		static void SendOnDisable(MonoBehaviour mb)
		{
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Call(mb, "OnDisable");
		}

		internal static void WakeUpAll(IEnumerable<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts.ToArray()) WakeUp(mb);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (nowActive) WakeUp(mb);
				else
				{
					StopCoroutines(mb, c => true);
					SendOnDisable(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awakeSent || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) WakeUp(mb);
			else SendOnDisable(mb);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && which(c)) c.done = true;
		}

		// ---- destroying and scenes ----

		/// <summary>List.Remove by reference: destroyed objects all equal null, and so each other.</summary>
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		internal static void QueueDestroy(Object o, float atTime) { destroyQueue.Add((o, atTime)); }

		static void FlushDestroyed()
		{
			var due = destroyQueue.Where(d => d.time <= Time.time).ToArray();
			if (due.Length == 0) return;
			destroyQueue.RemoveAll(d => d.time <= Time.time);
			foreach (var d in due) DestroyNow(d.obj);
			Compact();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) SendOnDestroy(mb);
				MarkDestroyed(go);
				if ((object)go.transform.parent != null) RemoveRef(go.transform.parent.children, go.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, x => true);
					SendOnDisable(mb);
					SendOnDestroy(mb);
				}
				c.destroyed = true;
				RemoveRef(c.gameObject.components, c);
			}
			else o.destroyed = true;
		}

		/// <summary>OnDestroy, for scripts that were awoken.</summary>
		static void SendOnDestroy(MonoBehaviour mb) { if (mb.awakeSent) Call(mb, "OnDestroy"); }

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			toStart.RemoveAll(c => c.destroyed);
			updaters.RemoveAll(c => c.destroyed);
			animated.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			levelToLoad = index;
			loadOperation = new AsyncOperation();
			AsyncOperation op = loadOperation;
			if (!inFrame && !loading) LoadNow();
			return op;
		}

		/// <summary>Destroys the loaded scene, runs the new scene's builder, then Awake and OnEnable in creation order.</summary>
		static void LoadNow()
		{
			int index = levelToLoad;
			AsyncOperation op = loadOperation;
			levelToLoad = -1;
			loadOperation = null;
			Action build;
			if (!builders.TryGetValue(index, out build))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded: the host registered no builder for it.");
				return;
			}
			loading = true;
			try
			{
				foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(root);
				Compact();
				Application.loadedLevel = index;
				building = true;
				try { build(); }
				finally { building = false; }
				WakeUpAll(Behaviours());
			}
			finally { loading = false; }
			op.isDone = true;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The script's own method of that name and parameter count, private ones and inherited ones too.</summary>
		static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
			return methods[key] = found;
		}

		/// <summary>Sends a message if the script has it; exceptions are logged, as Unity does. A returned IEnumerator runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m != null) Invoke(mb, m, args);
		}

		/// <summary>SendMessage's call: a one-parameter method gets value (an AnimationEvent gives the parameter of the method's type).</summary>
		internal static bool Message(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m != null)
			{
				AnimationEvent e = value as AnimationEvent;
				Invoke(mb, m, new[] { e != null ? e.ParameterFor(m.GetParameters()[0].ParameterType) : value });
				return true;
			}
			m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Invoke(mb, m, new object[0]);
			return m != null;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}
	}
}
