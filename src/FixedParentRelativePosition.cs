/*
 * Keeps this object at a fixed world offset from its parent's position every frame, ignoring the
 * parent's rotation and scale. The offset is either typed in the inspector or measured once at
 * Start.
 */
using UnityEngine;

public class FixedParentRelativePosition : MonoBehaviour 
{
	public bool manualRelativePosition;
	public Vector3 relativePosition;

	Transform cachedTransform;
	Transform parentTransform;

	void Start () 
	{
		if (!manualRelativePosition)
		{
			// Requires a parent, and measures the offset as the world-space difference at Start.
			relativePosition = transform.position - transform.parent.position;
		}

		cachedTransform = transform;
		parentTransform = transform.parent.transform;
	}

	void Update () 
	{
        cachedTransform.position = parentTransform.position + relativePosition;
	}
}
