/*
 * Holds the explosion and outro UI objects so a cutscene controller can register itself and toggle
 * each one.
 */
using UnityEngine;

public class CutsceneUI : MonoBehaviour
{
	public GameObject explosionUI, OutroUI;

	CutsceneController cutsceneController;
	public void SetController(CutsceneController cc)
	{
		cutsceneController = cc;
	}
	
	public void SetExplosionUIActive(bool isActive)
	{
		explosionUI.SetActive(isActive);
	}

	public void SetOutroUIActive(bool isActive)
	{
		OutroUI.SetActive(isActive);
	}
}
