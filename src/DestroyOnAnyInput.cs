using UnityEngine;

public class DestroyOnAnyInput : MonoBehaviour 
{
    float accumulatedTime = 0;
    public float blockInputDuration = 2.0f;

    
    void OnEnable()
    {
        //reset the local time in order to block destroy until duration ends
        accumulatedTime = 0;
    }

	void Update () 
	{
        accumulatedTime += Time.deltaTime;
        // Presses made during the first blockInputDuration seconds are ignored, not queued.
        if (Input.anyKeyDown && accumulatedTime > blockInputDuration )
		{
			Destroy(gameObject);
		}
	}
}
