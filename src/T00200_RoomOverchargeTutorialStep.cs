/*
 * Teaches the productivity reward in the room with id 1. A fill hint shows while its productivity
 * is below the target, and a reward hint shows once it is full. The step completes when a reward
 * run fully depletes.
 */
using UnityEngine;


public class T00200_RoomOverchargeTutorialStep : TutorialStepBase
{
    public GameObject t00200_RoomOvercharge_0_FillProductivity;
    public GameObject t00200_RoomOvercharge_1_ProductivityReward;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00200_RoomOvercharge;
    }

    protected override void Init()
    {
        RoomController.onProductivityRewardStopped += OnProductivityRewardStopped;
        RoomController.onProductivityChanged += onProductivityChanged;

        t00200_RoomOvercharge_0_FillProductivity.SetActive(true);
    }

    private void onProductivityChanged(int roomID, int progress, int max, bool isProductivityRewardInProgress)
    {
        // Updates during a running reward are ignored, so the hints stay as they were while the
        // bar drains.
        if (roomID == 1 && !isProductivityRewardInProgress)
        {
            bool isNotFull = progress < max;
            t00200_RoomOvercharge_0_FillProductivity.SetActive(isNotFull);
            t00200_RoomOvercharge_1_ProductivityReward.SetActive(!isNotFull);
        }
    }

    private void OnProductivityRewardStopped(bool didFullyDeplete)
    {
        // A reward that stops before full depletion brings back the fill hint for another try.
        t00200_RoomOvercharge_0_FillProductivity.SetActive(!didFullyDeplete);
        t00200_RoomOvercharge_1_ProductivityReward.SetActive(didFullyDeplete);
        if (didFullyDeplete)
        {
            OnLogicallyCompleted();
            OnCompleted();
        }
    }

    protected override void Cleanup()
    {
        RoomController.onProductivityRewardStopped -= OnProductivityRewardStopped;
        RoomController.onProductivityChanged -= onProductivityChanged;
    }
}
