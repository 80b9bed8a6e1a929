/*
 * Lets the player drag a grip downward by touch or mouse; pulling it below the activation height
 * starts the explosion, and releasing snaps it back. Update records the press position and
 * forwards drags only while this object is the selected UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlastStarterGripMover : MonoBehaviour
{
	const float scale = 1f;
	public Transform grip, activationTransform, initialTransform;
	Vector3 lastInputPosition;

	public ExplosionCutsceneController explosionCutSceneController;
	void Update()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			lastInputPosition = Input.GetTouch(0).position;
		}
		else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject == this.gameObject)
			{
				UpdateGripParts(Input.GetTouch(0).position);
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			lastInputPosition = Input.mousePosition;
		}
		else if (Input.GetMouseButton(0))
		{
			if (EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject == this.gameObject)
				UpdateGripParts(Input.mousePosition);
		}
		else
		{
			grip.localPosition = initialTransform.localPosition;
		}
	}

	void UpdateGripParts(Vector3 currentInputPos)
	{
		// Positive when the pointer moves down: last y 300 and current y 280 give a deltaY of 20,
		// so the grip translates down 20.
		float deltaY = (lastInputPosition.y - currentInputPos.y) * scale;
		lastInputPosition = currentInputPos;
		float gripY = grip.localPosition.y;
		float activationY = activationTransform.localPosition.y;
		float initialY = initialTransform.localPosition.y;
		if (deltaY > 0)
		{ //Moving pointer down
			if (grip.localPosition.y - deltaY >= activationY)
			{
				grip.Translate(0, -deltaY, 0);
			}
			else
			{
				explosionCutSceneController.StartExplosion();
			}
		}
		else
		{//Moving pointer up
			// Upward moves only apply while the grip would stay at or below its initial height.
			if (gripY - deltaY <= initialY)
				grip.Translate(0, -deltaY, 0);
		}
	}
}
