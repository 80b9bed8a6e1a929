/*
 * Shows or hides its GameObject at start by platform. The iOS flag applies on iPhone players, and
 * the Android flag applies on every other platform, including the editor.
 */
using UnityEngine;

public class ActivationByPlatform : MonoBehaviour 
{
	public bool activeOnAndroid;
	public bool activeOnIOS;

	void Start()
	{
		gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer ? activeOnIOS : activeOnAndroid);
    }
}
