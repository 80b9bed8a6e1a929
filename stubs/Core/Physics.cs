// Stand-in for the Unity engine's colliders: BoxCollider bounds, OnMouseDown for a click, and the collision types (no physics runs).
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>
		/// On a mouse press (or first touch), sends OnMouseDown to the scripts of the topmost collider under it: cameras
		/// from the highest depth down, the point's x,y tested against each enabled collider's bounds, the one nearest
		/// the camera first.
		/// </summary>
		internal static void SendMouseDown()
		{
			if (!Input.GetMouseButtonDown(0)) return;
			Collider[] colliders = Engine.FindComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToArray();
			foreach (Camera cam in Engine.FindComponents(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth))
			{
				Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
				Collider hit = colliders.Where(c => c.HitBy(p, cam.transform.position.z)).OrderBy(c => c.bounds.min.z).FirstOrDefault();
				if (hit == null) continue;
				foreach (MonoBehaviour mb in hit.GetComponents<MonoBehaviour>())
					if (mb.enabled && mb.gameObject.activeInHierarchy) Engine.Call(mb, "OnMouseDown");
				return;
			}
		}

		bool HitBy(Vector3 p, float cameraZ)
		{
			Bounds b = bounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && b.max.z >= cameraZ;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>World-space box (rotation ignored).</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
			}
		}
	}

	public sealed class Rigidbody : Component { }

	public class Collision
	{
		public Rigidbody rigidbody { get; internal set; }
		public GameObject gameObject { get; internal set; }
	}
}
