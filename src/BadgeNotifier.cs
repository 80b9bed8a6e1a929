using UnityEngine;

/// <summary>
/// Shows or hides the notification badge on a button.
/// </summary>
public class BadgeNotifier : MonoBehaviour {
	public GameObject badge;

	public void SetNotificationBadgeVisibility(bool isVisible) {
		badge.SetActive(isVisible);
	}
}
