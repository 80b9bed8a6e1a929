/*
 * Toggles the ad question window and, on a yes answer, asks AdManager to play a rewarded video.
 * The instance is found lazily in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdUI : MonoBehaviour
{
	private static AdUI _instance;

    [Tooltip("Transform wich is contain all Ad Question UI element")]
    public Transform AdContainer;

    public static AdUI instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AdUI>();
			}
			return _instance;
		}
	}

	public void ShowAdQuestionerWindow(bool show)
	{
		AdContainer.gameObject.SetActive(show);
	}

	public void Answer(bool positive)
	{
		if (positive)
			AdManager.instance.ShowVideoAd("rewardedVideoZone");
	}
}
