/*
 * Shows a pooled text with an earned coin amount at the screen point of a world position, using
 * the main camera. With no free pooled object, nothing appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyUIEffects : MonoBehaviour {
    public ObjectPool coinEarnTextPool;

    public void OnCoinEarnedAt(BigInteger coinValue, Vector3 position) {
        GameObject coinEarnTextGO;
        if (coinEarnTextPool.TryGetNextObject(out coinEarnTextGO)) {
            Text coinEarnText = coinEarnTextGO.GetComponentInChildren<Text>();
            coinEarnText.text = coinValue.ToStringFormatted();
            coinEarnTextGO.transform.position = Camera.main.WorldToScreenPoint(position);
        }
    }
}
