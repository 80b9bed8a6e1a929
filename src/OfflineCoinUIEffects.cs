/*
 * Reacts to each offline coin reward with a pooled collect effect, an optional pooled popup
 * showing the formatted amount, and a sound. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineCoinUIEffects : MonoBehaviour
{
	public ObjectPool offlineCoinCollectedEffectPool;
	public ObjectPool offlineCoinValueEffectPool;

	private StartLoopStopAudioClipPlayer slsAudioPlayer;

	void Awake()
	{
		slsAudioPlayer = GetComponent<StartLoopStopAudioClipPlayer>();
	}

	void Start()
	{
		OfflineCoinController.onOfflineCoinCollected += OnCoinRewardCollected;
	}

	void OnDestroy()
	{
		OfflineCoinController.onOfflineCoinCollected -= OnCoinRewardCollected;
	}

	public void OnCoinRewardCollected(BigInteger value)
	{
		GameObject next_effect;
		offlineCoinCollectedEffectPool.TryGetNextObject(out next_effect);
		if (offlineCoinValueEffectPool != null)
		{
			// next_effect now holds the value popup, and every Text under it gets the same
			// formatted amount.
			offlineCoinValueEffectPool.TryGetNextObject(out next_effect);

			Text[] texts = next_effect.GetComponentsInChildren<Text>();
			string point_string = value.ToStringFormatted();
			for (int i = 0; i < texts.Length; ++i)
			{
				texts[i].text = point_string;
			}
		}

		slsAudioPlayer.Play();
	}
}
