// Stand-in for the Unity engine's Component and Behaviour: a part of a GameObject, and one that can be switched off.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } }
		public Transform transform { get { return attachedTo.transform; } }

		public bool CompareTag(string tag) { return attachedTo.CompareTag(tag); }
		public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }
		public T[] GetComponents<T>() { return attachedTo.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return attachedTo.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return attachedTo.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>Switching a script on or off on an active object sends OnEnable / OnDisable.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}
}
