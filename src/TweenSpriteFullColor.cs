using UnityEngine;

/// <summary>
/// Tweens the full colour, alpha included, of the SpriteRenderer on this object.
/// </summary>
public class TweenSpriteFullColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Color.Lerp clamps the factor, so overshooting curves stop at from or to.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished) {
		if (spriteRenderer == null) {
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.color = Color.Lerp(from, to, factor);
	}
}
