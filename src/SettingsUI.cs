/*
 * Runs the settings panel: toggles for music, sound effects and auto zoom, a game services button,
 * and show/hide of the first child. Music and sound live in AudioManager volumes and auto zoom
 * lives in PlayerPrefs. Each toggle flips its value, refreshes its on/off button pair, and logs
 * analytics when something is turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
	private const string SETTINGS_AUTO_ZOOM_KEY = "SettingsAutoZoomKey";

	[Header("Audio")]
	public GameObject musicOnButton;
	public GameObject musicOffButton;
	public GameObject sfxOnButton;
	public GameObject sfxOffButton;

	[Header("GameServices")]
	public Button iOSGameServicesButton;
	public Button androidGameServicesButton;

	[Header("AutoZoom")]
	public GameObject autoZoomOnButton;
	public GameObject autoZoomOffButton;

	GameObject settingsPanel;

	// Init methods
	void Awake()
	{
		settingsPanel = transform.GetChild(0).gameObject;
	}

	void Start()
	{
		UpdateMusicButton();
		UpdateSfxButton();
		UpdateAutoZoomButton();
		InitGameServicesButton();
	}


	// OnClick methods

	public void ShowHide()
	{
		settingsPanel.SetActive(!settingsPanel.activeSelf);
	}

	public void OnMusicButtonPressed()
	{
		// Flips between full and zero volume, so 1 becomes 0, 0 becomes 1, and a partial 0.3
		// becomes 1.
		AudioManager.MusicVolume = Mathf.Round(1 - AudioManager.MusicVolume);
		UpdateMusicButton();

		if(!isMusicOn())
		{
			AnalyticsManager.LogMusicTurnedOff();
		}
	}

	void UpdateMusicButton()
	{
		bool isOn = isMusicOn();
		musicOnButton.SetActive(isOn);
		musicOffButton.SetActive(!isOn);
	}

	bool isMusicOn()
	{
		// 0.5 is the split, so a stored 0.5 reads as off.
		return 0.5f < AudioManager.MusicVolume;
	}


	public void OnSfxButtonPressed()
	{
		AudioManager.SfxVolume = Mathf.Round(1 - AudioManager.SfxVolume);
		UpdateSfxButton();

		if(!isSfxOn())
		{
			AnalyticsManager.LogSFXTurnedOff();
		}
	}

	void UpdateSfxButton()
	{
		bool isOn = isSfxOn();
		sfxOnButton.SetActive(isOn);
		sfxOffButton.SetActive(!isOn);
	}

	bool isSfxOn()
	{
		return 0.5f < AudioManager.SfxVolume;
	}


	public void InitGameServicesButton()
	{
		// Only the Android button is shown and wired, and every call adds another click listener.
		Button button = androidGameServicesButton;
		button.gameObject.SetActive(true);
		button.onClick.AddListener(() => { OnGameServicesButtonPressed(); });
	}

	public void OnGameServicesButtonPressed()
	{
		GameServicesManager.ShowUI();
	}

	public void UpdateAutoZoomButton()
	{
		bool isOn = isAutoZoomOn();

		autoZoomOnButton.SetActive(isOn);
		autoZoomOffButton.SetActive(!isOn);
	}

	static bool isAutoZoomOn()
	{
		// A missing key defaults to 1, so auto zoom starts on.
		return PlayerPrefs.GetInt(SETTINGS_AUTO_ZOOM_KEY, 1) == 1;
	}

	public static bool ShouldPlayUpgradeZoomAnimation()
	{
		return isAutoZoomOn() && TutorialController.IsTutorialCompleted();
	}

	public void OnAutoZoomButtonPressed()
	{
		// Subtracting the stored value from 1 toggles it between 1 and 0.
		PlayerPrefs.SetInt(SETTINGS_AUTO_ZOOM_KEY, 1 - PlayerPrefs.GetInt(SETTINGS_AUTO_ZOOM_KEY, 1));

		if(!isAutoZoomOn())
		{
			AnalyticsManager.LogAutoZoomDisabled();
		}

		UpdateAutoZoomButton();
	}
}
