using UnityEngine;

/// <summary>
/// Effects shared by every room, played at the position a room gives. Only one project runs at a
/// time, so one project effect serves all rooms.
/// </summary>
public class CommonRoomEffects : MonoBehaviour {
	public GameObject projectInProgressEffect;
	public ObjectPool levelUpEffectPool;
	public ObjectPool spawnEffectPool;
	public ObjectPool offlineCoinEffectPool;

	public void OnRoomProjectStarted(Vector3 roomEffectPosition) {
		projectInProgressEffect.transform.position = roomEffectPosition;
		projectInProgressEffect.SetActive(true);
	}

	public void OnRoomProjectStopped() {
		projectInProgressEffect.SetActive(false);
	}

	public void OnRoomLevelUp(Vector3 roomEffectPosition) {
		PlayPooledEffectAt(levelUpEffectPool, roomEffectPosition);
	}

	public void OnRoomElementSpawnedAt(Vector3 position) {
		PlayPooledEffectAt(spawnEffectPool, position);
	}

	public void OnRoomCharacterSpawned(GameObject character) {
		PlayPooledEffectAt(spawnEffectPool, character.transform.position);
	}

	public void OnOfflineCoinCollectedAt(GameObject offlineCoinButton) {
		PlayPooledEffectAt(offlineCoinEffectPool, Utils.GetWorldPositionOfCanvasElement(offlineCoinButton));
	}

	/// <summary>
	/// With every pooled effect in use, the effect is skipped.
	/// </summary>
	private void PlayPooledEffectAt(ObjectPool pool, Vector3 position) {
		GameObject effect;
		if (pool.TryGetNextObject(out effect)) {
			effect.transform.position = position;
		}
	}
}
