// Stand-in for the Unity engine's rendering: Renderer, SpriteRenderer, Material, Sprite, ParticleSystem and Gizmos hold state only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Sprite : Object { }

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source) { name = source.name; foreach (var kv in source.colors) colors[kv.Key] = kv.Value; }

		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : default(Color); }
		public void SetColor(string property, Color color) { colors[property] = color; }
	}

	public class Renderer : Behaviour
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material sharedMaterial = new Material();
		bool ownMaterial;

		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	/// <summary>Scene-view drawing: OnDrawGizmos is never sent here, so these do nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
