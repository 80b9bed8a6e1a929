/*
 * Listens to static cutscene events to show a hint object when any key is held during an in-game
 * controlled cutscene. When the cutscene stops, it hides the hint again and blocks it from
 * reappearing.
 */
using UnityEngine;

public class AutoZoomDisableInfo : MonoBehaviour
{
	public GameObject autoZoomDisableInfoText;
	bool canShowInfoText;
	void Start()
	{
		CutsceneController.onIngameControlledCutsceneStarted += allowInfoText;
		CutsceneController.onIngameControlledCutsceneStopped += onIngameControlledCutsceneStopped;
	}
	/// <summary>
	/// Removes the same handlers so the static events stop calling into this destroyed object.
	/// </summary>
	void OnDestroy()
	{
		CutsceneController.onIngameControlledCutsceneStarted -= allowInfoText;
		CutsceneController.onIngameControlledCutsceneStopped -= onIngameControlledCutsceneStopped;
	}
	void allowInfoText()
	{
		canShowInfoText = true;
	}
	void Update()
	{
		if (Input.anyKey && canShowInfoText)
		{
			autoZoomDisableInfoText.SetActive(true);
		}
	}
	void onIngameControlledCutsceneStopped()
	{
		canShowInfoText = false;
		autoZoomDisableInfoText.SetActive(false);
	}
}
