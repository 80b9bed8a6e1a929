/*
 * Draws a cyan cube gizmo in the scene view at the world point under this UI Image's position, to
 * show where the image falls in the world.
 */
using UnityEngine;

public class DebugShowImageWorldSpacePosition : MonoBehaviour {

    public float gizmoSize = 10f;

	void OnDrawGizmos ()
	{
        Gizmos.color = Color.cyan;
        Gizmos.DrawCube(GetWorldPosition(), Vector3.one * gizmoSize);
	}

    public Vector3 GetWorldPosition()
    {
        // The rect's position is treated as screen coordinates and converted through the main
        // camera.
        Vector3 screenPosition = GetComponent<UnityEngine.UI.Image>().rectTransform.position;
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        // Z is flattened so the gizmo sits on the z = 0 plane regardless of camera depth.
        worldPosition.z = 0;

        return worldPosition;
    }
}
