using UnityEngine;

public class AutoZoomDisableInfo : MonoBehaviour
{
	public GameObject autoZoomDisableInfoText;
	bool canShowInfoText;
	void Start()
	{
		CutsceneController.onIngameControlledCutsceneStarted += allowInfoText;
		// When the controlled cutscene stops, the hint is hidden and key presses no longer show
		// it.
		CutsceneController.onIngameControlledCutsceneStopped += onIngameControlledCutsceneStarted;
	}
	void OnDestroy()
	{
		CutsceneController.onIngameControlledCutsceneStarted -= allowInfoText;
		CutsceneController.onIngameControlledCutsceneStopped -= onIngameControlledCutsceneStarted;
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
	void onIngameControlledCutsceneStarted()
	{
		canShowInfoText = false;
		autoZoomDisableInfoText.SetActive(false);
	}
}
