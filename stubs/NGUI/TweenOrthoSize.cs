// Stand-in for NGUI's TweenOrthoSize: tweens the orthographic size of the object's Camera.
using UnityEngine;

public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<Camera>().orthographicSize = Mathf.Lerp(from, to, factor);
	}
}
