using UnityEngine;

/// <summary>
/// Sends token deliveries (flamingo, mailman) into the rooms and handles their collection and
/// leaving.
/// </summary>
public class TokenDeliveryController : MonoBehaviour {
	public delegate void TokenDeliveryCollected();
	public static event TokenDeliveryCollected onTokenDeliveryCollected = delegate { };

	/// <summary>
	/// A sticky delivery stays until it is collected.
	/// </summary>
	public static void SpawnStickyDelivery(TokenDeliveryData.DeliveryType deliveryType) {
	}

	public void OnDeliveryCollected() {
	}

	public void OnDeliveryLeft() {
	}
}
