using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the touches over this object's BoxCollider into calls per finger: OnTouchDown when a
/// finger lands on it, OnTouchStationaryOrMoved each frame the finger stays on it, OnTouchExit when
/// the finger slides off (or the collider is disabled) and OnTouchUp when it lifts. Only a finger
/// that landed on the collider is followed; sliding onto it starts nothing.
/// </summary>
public abstract class TouchReceiver : MonoBehaviour {
	private BoxCollider boxCollider;
	private List<int> fingerIds = new List<int>();

	public abstract void OnTouchDown(Vector3 touchWorldPosition, int fingerId);
	public abstract void OnTouchStationaryOrMoved(Vector3 touchWorldPosition, int fingerId);
	public abstract void OnTouchExit(int fingerId);
	public abstract void OnTouchUp(int fingerId);

	void Update() {
		if (boxCollider == null) {
			boxCollider = GetComponent<BoxCollider>();
		}

		List<int> seenFingerIds = new List<int>();
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			seenFingerIds.Add(touch.fingerId);
			Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(touch.position);
			bool isOver = IsOverCollider(touchWorldPosition);
			bool isFollowed = fingerIds.Contains(touch.fingerId);

			if (touch.phase == TouchPhase.Began) {
				if (isOver && !isFollowed) {
					fingerIds.Add(touch.fingerId);
					OnTouchDown(touchWorldPosition, touch.fingerId);
				}
			} else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				if (isFollowed) {
					if (isOver) {
						OnTouchStationaryOrMoved(touchWorldPosition, touch.fingerId);
					} else {
						fingerIds.Remove(touch.fingerId);
						OnTouchExit(touch.fingerId);
					}
				}
			} else if (isFollowed) {
				// Ended or Canceled.
				fingerIds.Remove(touch.fingerId);
				OnTouchUp(touch.fingerId);
			}
		}

		// A followed finger that vanished without an Ended phase counts as lifted.
		for (int i = fingerIds.Count - 1; 0 <= i; i--) {
			if (!seenFingerIds.Contains(fingerIds[i])) {
				int fingerId = fingerIds[i];
				fingerIds.RemoveAt(i);
				OnTouchUp(fingerId);
			}
		}
	}

	/// <summary>
	/// Tests x and y only, since the camera looks down z at the sprites.
	/// </summary>
	private bool IsOverCollider(Vector3 worldPosition) {
		if (boxCollider == null || !boxCollider.enabled) {
			return false;
		}

		Bounds bounds = boxCollider.bounds;
		return bounds.min.x <= worldPosition.x && worldPosition.x <= bounds.max.x
			&& bounds.min.y <= worldPosition.y && worldPosition.y <= bounds.max.y;
	}
}
