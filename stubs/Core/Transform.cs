// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		/// <summary>Set only: the stand-in keeps rotations as quaternions.</summary>
		public Vector3 localEulerAngles { set { localRot = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and ignores every rotation on the way up, whereas
			// Unity's lossyScale takes a rotated parent into account.
			get { return (object)parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		/// <summary>A point in this transform's space, in world space.</summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
			return (object)parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = (object)parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		internal Transform root { get { return (object)parentTransform == null ? this : parentTransform.root; } }

		/// <summary>worldPositionStays keeps the world position, rotation and scale; otherwise the local values are kept.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if ((object)parentTransform != null) Engine.RemoveRef(parentTransform.children, this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !wasActive);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or a descendant by path ("Panel/Button"); inactive ones too.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform stays where it is in this stub, whereas Unity moves a root object
			// among the scene's root objects.
			if ((object)parentTransform == null) return;
			List<Transform> siblings = parentTransform.children;
			Engine.RemoveRef(siblings, this);
			siblings.Insert(System.Math.Clamp(index, 0, siblings.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		/// <summary>Moves along this transform's own axes.</summary>
		public void Translate(float x, float y, float z)
		{
			position += rotation * new Vector3(x, y, z);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>Puts another Transform (a RectTransform) in this one's place, keeping the hierarchy and local values.</summary>
		internal Transform ReplaceWith(Transform t)
		{
			t.localPos = localPos;
			t.localRot = localRot;
			t.localScl = localScl;
			t.parentTransform = parentTransform;
			if ((object)parentTransform != null) parentTransform.children[parentTransform.children.FindIndex(c => ReferenceEquals(c, this))] = t;
			foreach (Transform c in children) c.parentTransform = t;
			t.children.AddRange(children);
			gameObject.Attach(t);
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 offsetMin, offsetMax;
	}
}
