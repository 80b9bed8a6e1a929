// Stand-in for the Unity engine's Camera (orthographic only) and Screen.
using System.Linq;

namespace UnityEngine
{
	/// <summary>A landscape 16:9 screen, the shape the game's cameras are laid out for.</summary>
	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	/// <summary>An orthographic camera looking along its forward (+z) axis, covering the whole screen.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float depth;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled, active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return (Camera)Engine.FindComponents(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && c.CompareTag("MainCamera")); }
		}

		/// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var local = new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (local.y / (2f * orthographicSize) + 0.5f) * Screen.height, local.z);
		}
	}
}
