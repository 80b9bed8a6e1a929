/*
 * Shows the zoom hint and completes, logically and fully, when the camera first finishes moving to
 * zoom. The completion's Cleanup removes the subscription.
 */
using UnityEngine;

public class T01000_RoomZoomTutorialStep : TutorialStepBase
{
    public GameObject t01000_RoomZoom;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T01000_RoomZoom;
    }

    protected override void Init()
    {
        ZoomButton.onTransitionedToZoomCamera += OnTransitionedToZoomCamera;
        t01000_RoomZoom.SetActive(true);
    }

    private void OnTransitionedToZoomCamera()
    {
        OnLogicallyCompleted();
        OnCompleted();
    }

    protected override void Cleanup()
    {
        ZoomButton.onTransitionedToZoomCamera -= OnTransitionedToZoomCamera;
    }
}
