using System.Collections;
using UnityEngine;

/// <summary>
/// Pickups in the world for earned coins and tokens. Token balances are credited at once while
/// the displayed count is held back; the held-back tokens are shown when their pickup lands on the
/// counter.
/// </summary>
public class CurrencyGFX : MonoBehaviour {
	public ObjectPool coinPickupPool;
	public ObjectPool tokenPickupPool;
	/// <summary>
	/// Seconds a token pickup takes to fly to the counter.
	/// </summary>
	public float tokenFlightTime = 1f;
	/// <summary>
	/// Extra seconds a pickup launched with an initial force spends popping up first.
	/// </summary>
	public float initialForceTime = 0.5f;

	/// <summary>
	/// Coins of every source show the same pickup; the balance is not touched here.
	/// </summary>
	public void OnCoinEarnedAt(BigInteger coinValue, Vector3 position, CoinSource source) {
		PlacePickup(coinPickupPool, position);
	}

	public void OnTokenEarnedAt(int tokenValue, Vector3 position, bool useInitialForce, float delay) {
		StartCoroutine(DeliverTokenPickup(tokenValue, position, useInitialForce, delay));
	}

	private IEnumerator DeliverTokenPickup(int tokenValue, Vector3 position, bool useInitialForce, float delay) {
		yield return new WaitForSeconds(delay);
		PlacePickup(tokenPickupPool, position);
		yield return new WaitForSeconds(useInitialForce ? tokenFlightTime + initialForceTime : tokenFlightTime);
		CurrencyController.ModifyTokenDisplayedValue(tokenValue);
	}

	/// <summary>
	/// With every pickup of the pool in use, none is shown.
	/// </summary>
	private void PlacePickup(ObjectPool pool, Vector3 position) {
		GameObject pickup;
		if (pool.TryGetNextObject(out pickup)) {
			pickup.transform.position = position;
		}
	}
}
