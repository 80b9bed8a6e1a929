// Stand-in for the Unity engine's copying of objects in Object.Instantiate.
#pragma warning disable SYSLIB0050 // Type.IsSerializable: Unity copies what it would serialize
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Copies the GameObject hierarchy with its components. Fields are copied as Unity serializes them (game scripts:
		/// public fields; the stand-ins' own components: all fields); lists, arrays and [Serializable]
		/// objects are copied, and references to objects inside the original point at their copies. Awake and OnEnable
		/// then run on the copy as on a new object.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from) CopyFields(from, pair.Value, map);
			}
			finally { building = wasBuilding; }
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			WakeUpAll(copy.GetComponentsInChildren<MonoBehaviour>(true));
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
			map[source] = copy;
			foreach (Component c in source.components)
				map[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
			copy.SetActive(source.activeSelf);
			Transform from = source.transform, to = copy.transform;
			foreach (Transform child in from.children)
				CopyTree(child.gameObject, map).transform.SetParent(to, false);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			return copy;
		}

		static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); !IsCoreBase(t); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(InstanceFields))
					if (standIn || IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
			}
		}

		static bool IsCoreBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform) || t == typeof(Object);
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsNotSerialized && !f.IsInitOnly && f.IsPublic && IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			return t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Delegate d: return CopyDelegate(d, map);
				case Array a:
					var array = (Array)a.Clone();
					for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					return array;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string) || depth > 10) return value;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, value);
			if (!t.IsSerializable || t.Assembly == typeof(object).Assembly) return value;
			// A [Serializable] object of the game or the stand-ins: a copy with its fields copied the same way.
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(InstanceFields)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
			return copy;
		}

		/// <summary>Calls on an object inside the original go to its copy, as a prefab's persistent listeners do.</summary>
		static Delegate CopyDelegate(Delegate d, Dictionary<Object, Object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Object target = part.Target as Object;
				Object mapped;
				result = Delegate.Combine(result, target != null && map.TryGetValue(target, out mapped)
					? Delegate.CreateDelegate(part.GetType(), mapped, part.Method) : part);
			}
			return result;
		}
	}
}
