// Stand-in for the Unity engine's GameObject: components, tag, active state, lookups by name and tag, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		/// <summary>Set by Engine.MakePrefab on the root of a prefab: outside the scene, only for Instantiate.</summary>
		internal bool asset;
		bool active = true;

		public Transform transform { get; private set; }
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool isAsset { get { return transform.root.gameObject.asset; } }

		/// <summary>Activating runs Awake (first time) and OnEnable down the hierarchy; deactivating runs OnDisable and stops coroutines.</summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>A RectTransform takes the Transform's place; required components (RequireComponent) come first.</summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transform is RectTransform)) transform = transform.ReplaceWith(new RectTransform());
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.attachedTo = this;
			if (c is Transform && components.Count > 0) components[0] = c;
			else components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return Descendants(includeInactive).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Descendants(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		/// <summary>This object and its children, depth first; inactive ones only when asked.</summary>
		internal IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Descendants(includeInactive)) yield return g;
		}

		/// <summary>An active object by name, or by a path of names ("Panel/Button"; a leading '/' starts at a root).</summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && PathMatches(g.transform, parts, rooted));
		}

		static bool PathMatches(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i]) return false;
			return !rooted || t == null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}

		/// <summary>Calls the named method on every script of this object; a one-parameter method gets value.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Message(mb, methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}
}
