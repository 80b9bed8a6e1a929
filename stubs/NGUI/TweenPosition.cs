// Stand-in for NGUI's TweenPosition: tweens the transform's local position, or its world position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 value = Vector3.Lerp(from, to, factor);
		if (worldSpace)
			transform.position = value;
		else
			transform.localPosition = value;
	}
}
