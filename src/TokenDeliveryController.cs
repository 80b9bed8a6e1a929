using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends token deliveries (flamingo, mailman) into the rooms and handles their collection and
/// leaving. One visitor is in the room at a time; the next one comes the delivery's cooldown after
/// the previous one has walked out.
/// </summary>
public class TokenDeliveryController : MonoBehaviour {
	public delegate void TokenDeliveryCollected();
	public static event TokenDeliveryCollected onTokenDeliveryCollected = delegate { };

	private static TokenDeliveryController _instance;
	public static TokenDeliveryController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<TokenDeliveryController>();
			}
			return _instance;
		}
	}

	public GameObject flamingoPrefab;
	public GameObject mailmanPrefab;

	private TokenDeliveryRoomGFX tokenDeliveryRoomGFX;

	// Null once the visitor has walked out.
	private TokenDeliveryGFX currentDelivery;
	private TokenDeliveryData currentDeliveryData;
	private bool isCurrentDeliverySticky;
	private TokenDeliveryData requestedStickyDeliveryData;

	// Offered for watching a video; paid only if the video succeeds.
	private int offeredAdTokens;
	private Vector3 offeredAdTokensPosition;

	void Awake() {
		BindWithGFX();
	}

	void Start() {
		AdManager.onVideoAdSuccess += OnVideoAdSuccess;
		AdManager.onVideoAdSkipped += OnVideoAdNotWatched;
		AdManager.onVideoAdError += OnVideoAdNotWatched;

		StartCoroutine(SendDeliveries());
	}

	void OnDestroy() {
		AdManager.onVideoAdSuccess -= OnVideoAdSuccess;
		AdManager.onVideoAdSkipped -= OnVideoAdNotWatched;
		AdManager.onVideoAdError -= OnVideoAdNotWatched;
	}

	private void BindWithGFX() {
		tokenDeliveryRoomGFX = FindObjectOfType<TokenDeliveryRoomGFX>();
	}

	private IEnumerator SendDeliveries() {
		yield return new WaitForSeconds(GameData.instance.generalData.TokenDeliveryInitialCooldown);

		List<TokenDeliveryData> deliveryDatas = GameData.instance.tokenDeliveryDatas;
		while (true) {
			// A sticky delivery holds the next one back until it has been collected and has left.
			while (currentDelivery) {
				yield return null;
			}

			TokenDeliveryData deliveryData = deliveryDatas[Random.Range(0, deliveryDatas.Count)];
			TokenDeliveryGFX delivery = Spawn(deliveryData, false);
			yield return new WaitForSeconds(deliveryData.duration);

			// It is already gone if it was sent away for a sticky delivery.
			if (delivery) {
				delivery.Leave();
			}
			while (currentDelivery) {
				yield return null;
			}
			yield return new WaitForSeconds(deliveryData.cooldown);
		}
	}

	private TokenDeliveryGFX Spawn(TokenDeliveryData deliveryData, bool isSticky) {
		GameObject prefab = deliveryData.deliveryType == TokenDeliveryData.DeliveryType.FLAMINGO ? flamingoPrefab : mailmanPrefab;
		TokenDeliveryGFX delivery = Instantiate(prefab).GetComponent<TokenDeliveryGFX>();
		delivery.SetController(this);
		delivery.GetComponent<TokenDeliveryAI>().StartInRoom(tokenDeliveryRoomGFX);

		currentDelivery = delivery;
		currentDeliveryData = deliveryData;
		isCurrentDeliverySticky = isSticky;
		return delivery;
	}

	/// <summary>
	/// A sticky delivery stays until it is collected.
	/// </summary>
	public static void SpawnStickyDelivery(TokenDeliveryData.DeliveryType deliveryType) {
		instance.requestedStickyDeliveryData = GameData.instance.tokenDeliveryDatas.Find(d => d.deliveryType == deliveryType);
		if (instance.currentDelivery) {
			// The visitor in the room goes first; OnDeliveryLeft then brings the sticky one in.
			instance.currentDelivery.Leave();
		} else {
			instance.SpawnRequestedStickyDelivery();
		}
	}

	private void SpawnRequestedStickyDelivery() {
		Spawn(requestedStickyDeliveryData, true);
		requestedStickyDeliveryData = null;
	}

	public void OnDeliveryCollected() {
		Vector3 position = currentDelivery.transform.position;
		CurrencyController.OnTokenCollectedAt(currentDeliveryData.tokenNumDefault, position);
		AnalyticsManager.LogTokenModification(AnalyticsTypes.FlowType.Source, AnalyticsTypes.ModificationContext.TokenDelivery, AnalyticsTypes.ResourceItemID.Gift, currentDeliveryData.tokenNumDefault);
		AchievementsController.IncrementAchievement(currentDeliveryData.deliveryType == TokenDeliveryData.DeliveryType.FLAMINGO
			? AchievementData.AchievementName.CatchFlamingo : AchievementData.AchievementName.CatchPostman);

		if (isCurrentDeliverySticky) {
			currentDelivery.Leave();
		} else if (IsAdOffered()) {
			offeredAdTokens = currentDeliveryData.tokenNumForAd;
			offeredAdTokensPosition = position;
			AdUI.instance.ShowAdQuestionerWindow(true);
		}

		onTokenDeliveryCollected();
	}

	/// <summary>
	/// adChance is in percent; no ad is offered below the prestige level from the general data, nor
	/// when no video is ready.
	/// </summary>
	private bool IsAdOffered() {
		return GameData.instance.generalData.NoTokenDeliveryAdUntilPrestigeLevel <= PrestigeRoomController.Level
			&& Random.Range(0, 100) < currentDeliveryData.adChance
			&& AdManager.instance.CanIGetAds();
	}

	private void OnVideoAdSuccess() {
		if (0 < offeredAdTokens) {
			AnalyticsManager.LogWatchedVideoAd();
			CurrencyController.OnTokenCollectedAt(offeredAdTokens, offeredAdTokensPosition);
			AnalyticsManager.LogTokenModification(AnalyticsTypes.FlowType.Source, AnalyticsTypes.ModificationContext.TokenDelivery, AnalyticsTypes.ResourceItemID.VideoAd, offeredAdTokens);
			offeredAdTokens = 0;
		}
	}

	private void OnVideoAdNotWatched() {
		offeredAdTokens = 0;
	}

	public void OnDeliveryLeft() {
		currentDelivery = null;
		if (requestedStickyDeliveryData != null) {
			SpawnRequestedStickyDelivery();
		}
	}
}
