using UnityEngine;

/// <summary>
/// The casino room. A win makes the staff cheer and plays the win effect at the reel that paid.
/// </summary>
public class GamblingRoomGFX : RoomGFXBase {
	public ObjectPool boostRewardEffectPool;
	public ObjectPool coinRewardEffectPool;

	public void OnGamblingBoostReward(int tierIndex, Vector3 reelWorldPosition) {
		OnReward(boostRewardEffectPool, reelWorldPosition);
	}

	public void OnGamblingCoinReward(int tierIndex, BigInteger rewardValue, Vector3 reelWorldPosition) {
		OnReward(coinRewardEffectPool, reelWorldPosition);
	}

	private void OnReward(ObjectPool effectPool, Vector3 reelWorldPosition) {
		roomCharacters.OnSuccess();

		GameObject effect;
		if (effectPool.TryGetNextObject(out effect)) {
			effect.transform.position = reelWorldPosition;
		}
	}
}
