/*
 * Tap target for a token delivery: only the first tap reports collection to the controller and the
 * AI, every tap reports a tap, and on leaving an uncollected delivery is logged as missed before
 * the controller is told and the object is destroyed.
 */
using UnityEngine;

public class TokenDeliveryGFX : MonoBehaviour 
{
	TokenDeliveryController tokenDeliveryController;

	bool isTokenCollected;
	TokenDeliveryAI ai;

	public void SetController(TokenDeliveryController controller)
	{
		tokenDeliveryController = controller;
	}

	void Awake()
	{
		ai = GetComponent<TokenDeliveryAI> ();
	}

	void OnMouseDown()
	{
		if (!isTokenCollected) 
		{
			tokenDeliveryController.OnDeliveryCollected ();
			ai.OnTokenCollected ();

			isTokenCollected = true;
		}

		ai.OnTappedOn ();
	}

	public void Leave()
	{
		GetComponent<TokenDeliveryAI> ().Leave ();
	}

	public void OnLeft()
	{
		if (!isTokenCollected) 
		{
			AnalyticsManager.LogTokenDeliveryMissed(gameObject.name);
		}

		tokenDeliveryController.OnDeliveryLeft ();
		Destroy (gameObject);
	}
}
