// Stand-in for the Unity engine's Object: names, Unity's fake null, Instantiate, Destroy and FindObject(s)OfType.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		/// <summary>Set when a Destroy takes effect; from then on the object compares equal to null.</summary>
		internal bool destroyed;

		/// <summary>A component shares its GameObject's name.</summary>
		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Clones a GameObject, or a component's GameObject, with its children and components.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original);
		}

		/// <summary>Takes effect at the end of the frame, or of the first frame t (scaled) seconds later.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if ((object)obj != null) Engine.QueueDestroy(obj, Time.time + t);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.FindComponents(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.FindComponents(typeof(T)).Cast<T>().ToArray();
		}
	}
}
