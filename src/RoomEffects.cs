using UnityEngine;

/// <summary>
/// A room's own effects; its position is where the room's shared effects play. The overcharge
/// effect follows the holding finger while the productivity reward pays out, and the in-progress
/// effect joins it once the payout is well under way.
/// </summary>
public class RoomEffects : MonoBehaviour {
	public GameObject productivityRewardEffect;
	public GameObject productivityRewardInProgressEffect;

	public void OnProductivityRewardStarted(Vector3 worldPosition) {
		productivityRewardEffect.transform.position = worldPosition;
		productivityRewardEffect.SetActive(true);
	}

	public void OnProductivityRewardIsInProgress() {
		productivityRewardInProgressEffect.SetActive(true);
	}

	public void OnProductivityRewardUpdate(Vector3 worldPosition) {
		productivityRewardEffect.transform.position = worldPosition;
	}

	public void OnProductivityRewardStopped() {
		productivityRewardEffect.SetActive(false);
		productivityRewardInProgressEffect.SetActive(false);
	}
}
