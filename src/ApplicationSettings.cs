/*
 * Caps the frame rate at the inspector-set value on Awake.
 */
using UnityEngine;

public class ApplicationSettings : MonoBehaviour {
	public int targetFrameRate = 30;
	
	void Awake() {
	    SetTargetFPS();
	}
	
	void SetTargetFPS(){
		Application.targetFrameRate = targetFrameRate;
	}
}
