/*
 * After each cutscene stops, takes the next pooled effect and writes the current total boost into
 * all its Text children, with prestigeBoostValuePrefix in front (x by default).
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigeRoomUIEffects : MonoBehaviour
{
	public ObjectPool prestigeBoostValueEffectPool;
	public string prestigeBoostValuePrefix = "x";

	void Start()
	{
		CutsceneController.onCutsceneStopped += OnPrestigeLevelUpCutsceneStopped;
	}

	void OnDestroy()
	{
		CutsceneController.onCutsceneStopped -= OnPrestigeLevelUpCutsceneStopped;
	}

	void OnPrestigeLevelUpCutsceneStopped()
	{
		GameObject next_effect;
		prestigeBoostValueEffectPool.TryGetNextObject(out next_effect);

		Text[] texts = next_effect.GetComponentsInChildren<Text>();
		// For example, a boost of 1234 gives 12.34, which the ###0.0 format shows as x12.3.
		string bonusPercentString = prestigeBoostValuePrefix + (PrestigeRoomController.GetAllBoostPercentUI() / 100.0f).ToString("###0.0");
		for(int i = 0; i < texts.Length; ++i)
		{
			texts[i].text = bonusPercentString;
		}
	}
}
