/*
 * Points the player to the room info toggle and then to upgrading. The step finishes once the room
 * at index 1 of RoomController.roomControllers passes level 3.
 */
using UnityEngine;

public class T00400_RoomUpgradeTutorialStep : TutorialStepBase
{
    public GameObject t00400_RoomUpgrade_0_OpenPopup;
    public GameObject t00400_RoomUpgrade_1_Buy;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00400_RoomUpgrade;
    }

    protected override void Init()
    {
        RoomController.onRoomUpgraded += OnRoomUpgraded;
        RoomView.onShowHideAllRoomInfo += OnShowHideAllRoomInfo;

        t00400_RoomUpgrade_0_OpenPopup.SetActive(true);
    }

    /// <summary>
    /// Fires in either toggle direction, so hiding the infos also moves to the buy hint.
    /// </summary>
    private void OnShowHideAllRoomInfo()
    {
        t00400_RoomUpgrade_0_OpenPopup.SetActive(false);
        t00400_RoomUpgrade_1_Buy.SetActive(true);
    }

    private void OnRoomUpgraded()
    {
        // Strictly greater, so level 4 or above completes the step.
        if (3 < RoomController.roomControllers[1].Level) // Tutorial is on the second room
        {
            OnLogicallyCompleted();
            OnCompleted();
        }
    }

    protected override void OnSkip()
    {
    }

    protected override void Cleanup()
    {
        RoomController.onRoomUpgraded -= OnRoomUpgraded;
        RoomView.onShowHideAllRoomInfo -= OnShowHideAllRoomInfo;
    }
}
