/*
 * Forwards coin and coin-per-second values to their counters and writes the token count. It passes
 * coin-earned popups to the CurrencyUIEffects found on this object or a child in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyUI : MonoBehaviour {
    public BigIntegerCounterUI coinCounterUI;
    public BigIntegerCounterUI coinPerSecondCounterUI;
    public Text tokenText;

    private CurrencyUIEffects currencyUIEffects;

    private void Awake() {
        currencyUIEffects = GetComponentInChildren<CurrencyUIEffects>();
    }

    public void UpdateCoin(BigInteger coin) {
        coinCounterUI.UpdateCounter(coin);
    }

    public void UpdateCoinPerSecond(BigInteger coinPerSecond) {
        coinPerSecondCounterUI.UpdateCounter(coinPerSecond);
    }

    public void UpdateToken(int token) {
        // The token text is optional. Without it, token updates are ignored.
        if (tokenText) {
            tokenText.text = "" + token;
        }
    }

    public void OnCoinEarnedAt(BigInteger coinValue, Vector3 position) {
        currencyUIEffects.OnCoinEarnedAt(coinValue, position);
    }

    public void DebugDoubleCoins() {
        DebugTools.DoubleCoins();
    }
}
