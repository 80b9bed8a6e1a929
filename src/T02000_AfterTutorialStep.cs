/*
 * Final step. On the first frame that any key or mouse button is held, it zooms out through the
 * RoomZoomButton object, shows afterUI and reports logical completion, then finishes five seconds
 * later. isTriggered keeps later frames from repeating this.
 */
using System.Collections;
using UnityEngine;

public class T02000_AfterTutorialStep : TutorialStepBase
{
    public GameObject afterUI;

    private bool isTriggered;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T02000_AfterTutorial;
    }

    protected override void Init()
    {
    }

    private void Update()
    {
        if (Input.anyKey && !isTriggered)
        {
            isTriggered = true;
            GameObject.Find("RoomZoomButton").GetComponent<ZoomButton>().ZoomOut(CameraManager.DEFAULT_TRANSITION_DURATION);

            afterUI.SetActive(true);
            OnLogicallyCompleted();

            StartCoroutine(CompleteDelayed());
        }
    }

    private IEnumerator CompleteDelayed()
    {
        yield return new WaitForSeconds(5f);
        OnCompleted();
    }
}
