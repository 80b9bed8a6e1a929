using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the loading screen, as the editor would have laid it out: the data check turns on the
/// level manager, which then loads the game scene while the progress bar follows it.
/// </summary>
public static class LoadingScene
{
	public static void Build()
	{
		var progressBar = new GameObject("LoadingScreenProgressBar").AddComponent<UISlider>();

		var levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
		levelManager.loadingScreenProgressBar = progressBar;
		levelManager.gameObject.SetActive(false);

		new GameObject("GameDataValidator").AddComponent<GameDataValidator>().activateOnSuccess = new[] { levelManager.gameObject };

		var tooltipsObject = new GameObject("LoadingScreenTooltips");
		tooltipsObject.AddComponent<RectTransform>();
		tooltipsObject.AddComponent<Text>();
		var tooltips = tooltipsObject.AddComponent<LoadingScreenTooltips>();
		tooltips.tooltips = new[] {
			"Tap a room to earn coins.",
			"Hold a full room to overcharge it.",
			"Upgrade rooms to earn more with every tap.",
			"Spend chips in the casino for coins and boosts."
		};
		tooltips.iOSOnlyToolTips = new string[0];
		tooltips.tooltipChangeTime = 3f;
	}
}
