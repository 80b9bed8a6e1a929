/*
 * Owns the coin and token balances in the shared game state and keeps the currency UI and pickup
 * effects in step with them. A coroutine adds passive coins each second from
 * CharacterBoostController.GetCoinPerSecond. Room taps are kept for one second so the shown
 * coins-per-second includes recent tap income. Tokens have a real balance plus a transient display
 * offset: the UI and onTokenModified show their sum, so a gain can be credited at once while its
 * display catches up later. Static helpers check progress and affordability against the coin
 * balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurrencyController : MonoBehaviour {
	public static CurrencyController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<CurrencyController>();
			}
			return _instance;
		}
	}
	private static CurrencyController _instance;

	private CurrencyState currencyState;
	private CurrencyGFX currencyGFX;
	private CurrencyUI currencyUI;

	public delegate void TokenModifiedEventHandler(int newValue);
	public static event TokenModifiedEventHandler onTokenModified = delegate { 
	};

	public delegate void CoinModifiedEventHandler();
	public static event CoinModifiedEventHandler onCoinModified = delegate { 
	};

	void Awake() {
		BindWithModel();
		BindWithGFX();
		BindWithUI();
	}

	void Start() {
		CharacterBoostController.onCharacterUpgrade += OnCharacterUpgraded;
		PrestigeRoomController.onPrestigeRoomUpgraded += UpdateCoinPerSecondUI;
		InitUI();
		StartCoroutine(CollectCoinsPerSecond());
		// Broadcasts the starting token balance so listeners start in step.
		onTokenModified(instance.currencyState.token);
	}

	void OnDestroy() {
		CharacterBoostController.onCharacterUpgrade -= OnCharacterUpgraded;
		PrestigeRoomController.onPrestigeRoomUpgraded -= UpdateCoinPerSecondUI;
	}

	private void OnCharacterUpgraded(CharacterState upgradedCharacter) {
		UpdateCoinPerSecondUI();
	}

	private void BindWithModel() {
		currencyState = GameState.instance.currencyState;
	}

	private void BindWithGFX() {
		currencyGFX = GameObject.FindObjectOfType<CurrencyGFX>();
	}

	private void BindWithUI() {
		currencyUI = GameObject.FindObjectOfType<CurrencyUI>();
	}

	private void InitUI() {
		instance.currencyUI.UpdateCoin(instance.currencyState.coin);
		instance.currencyUI.UpdateToken(instance.currencyState.token);
		UpdateCoinPerSecondUI();
	}

	private IEnumerator CollectCoinsPerSecond() {
		// Waits 0.3 seconds before the first one-second tick, then credits passive income every
		// second for the object's lifetime.
		yield return new WaitForSeconds(0.3f);
		while (true) {
			yield return new WaitForSeconds(1);
			ModifyCoin(GetAllCoinPerSecond());
			UpdateCoinPerSecondUI();
		}
	}

	private static BigInteger GetAllCoinPerSecond() {
		return CharacterBoostController.GetCoinPerSecond();
	}
	private class RoomTapCoinEarning {
		public BigInteger coin;
		public float time;
	}
	private List<RoomTapCoinEarning> roomTapCoinEarnings = new List<RoomTapCoinEarning>();

	public static void OnCoinEarnedFromRoom(BigInteger fixCoinForTap) {
		RoomTapCoinEarning rtce = new RoomTapCoinEarning();
		rtce.coin = fixCoinForTap;
		rtce.time = Time.time;
		instance.roomTapCoinEarnings.Add(rtce);
		instance.UpdateCoinPerSecondUI();
	}

	private void UpdateCoinPerSecondUI() {
		// Drops taps older than one second; taps of 5 at time 10.2 and 7 at 10.9, read at 11.5,
		// leave only 7 added to the passive rate.
		roomTapCoinEarnings.RemoveAll(rtce => rtce.time < (Time.time - 1));
		BigInteger ephemeralCps = new BigInteger("0");
		for (int rtceIndex = 0; rtceIndex < roomTapCoinEarnings.Count; rtceIndex++) {
			ephemeralCps += roomTapCoinEarnings[rtceIndex].coin;
		}

		currencyUI.UpdateCoinPerSecond(GetAllCoinPerSecond() + ephemeralCps);
	}

	public static bool IsCoinDeltaAvailable(BigInteger delta) {
		// Callers pass a negative cost; the delta is available when the result would not go below
		// zero.
		return 0 <= instance.currencyState.coin + delta;
	}

	public static void ModifyCoin(BigInteger delta) {
		instance.currencyState.coin += delta;
		onCoinModified();
		instance.currencyUI.UpdateCoin(instance.currencyState.coin);
	}

	public static void OnCoinCollectedAt(BigInteger delta, Vector3 coinPickupPosition, CoinSource source) {
		instance.currencyGFX.OnCoinEarnedAt(delta, coinPickupPosition, source);
		instance.currencyUI.OnCoinEarnedAt(delta, coinPickupPosition);
	}

	public static bool IsTokenDeltaAvailable(int delta) {
		// Counts the transient display offset too, so spending is checked against the shown
		// balance.
		return 0 <= (instance.currencyState.token + instance.currencyState.transientTokenDelta + delta);
	}

	public static void ModifyToken(int delta, bool addInverseDeltaToDisplayedValue = false) {
		instance.currencyState.token += delta;
		if (addInverseDeltaToDisplayedValue) {
			// The real balance gains delta while the offset loses it, so the displayed sum stays
			// unchanged: collecting 50 tokens moves token up 50 and the offset down 50.
			instance.currencyState.transientTokenDelta -= delta;
		}

		instance.DisplayToken();
	}

	public static void OnTokenCollectedAt(int tokenValue, Vector3 tokenPickupPosition, bool useInitialForce = true, float delay = 0) {
		ModifyToken(tokenValue, true);
		instance.currencyGFX.OnTokenEarnedAt(tokenValue, tokenPickupPosition, useInitialForce, delay);
	}

	// For temporarily changing the displayed value of the token balance
	// For example during gambling machine games.
	public static void ModifyTokenDisplayedValue(int delta) {
		instance.currencyState.transientTokenDelta += delta;

		instance.DisplayToken();
	}

	private void DisplayToken() {
		int displayedToken = instance.currencyState.token + instance.currencyState.transientTokenDelta;
		onTokenModified(displayedToken);
		instance.currencyUI.UpdateToken(displayedToken);
	}

	// Returns either -1, 0 or 1
	public static int GetTierInformation(BigInteger relativeTo) {
		// if current coin has the same significant point placement disregaring decimal values
		if (instance.currencyState.coin.ToStringFormattedUnitPart() == relativeTo.ToStringFormattedUnitPart()) {
			return 0;
		}

		// relativeTo lower than held coin value
		if (relativeTo < instance.currencyState.coin) {
			return -1;
		}

		// relativeTo higher than held coin value
		return 1;
	}

	public static float GetCurrentCoinToValueProgressAsFloat(BigInteger value) {
		return GetValueToMaxProgressAsFloat(instance.currencyState.coin, value);
	}

	public static float GetValueToMaxProgressAsFloat(BigInteger progress, BigInteger max) {
		// Zero progress returns 0 even when max is also 0, which the next check would otherwise
		// report as complete.
		if (progress == 0) {
			return 0;
		}
		// Progress at or past max returns 1; otherwise the ratio is truncated to hundredths, so 37
		// of 200 gives 3700 / 200 = 18, then 0.18.
		if (max <= progress) {
			return 1;
		}

		return BigInteger.ToInt32(progress * 100 / max) / 100f;
	}

	public static BigInteger GetCoin() {
		return instance.currencyState.coin;
	}

	public static BigInteger GetToken() {
		return instance.currencyState.token;
	}
}
