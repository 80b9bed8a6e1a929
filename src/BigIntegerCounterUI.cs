using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a BigInteger in its short UI form, e.g. 1500 as "1.5K".
/// </summary>
public class BigIntegerCounterUI : MonoBehaviour {
	public Text counterText;

	public void UpdateCounter(BigInteger value) {
		counterText.text = value.ToStringFormatted();
	}
}
