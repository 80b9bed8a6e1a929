/*
 * Sends the player to the gambling view, prompts a gambling run, then asks them to return.
 * Entering the gambling view shows the activate hint. Starting gambling reports logical
 * completion. Earning the boost reward shows the switch-back hint. Any change to the room view
 * ends the step.
 */
using UnityEngine;


public class T00700_GamblingTutorialStep : TutorialStepBase
{
    public GameObject t00700_Gambling_0_SwitchTo;
    public GameObject t00700_Gambling_1_Activate;
    public GameObject t00700_Gambling_2_SwitchBack;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00700_Gambling;
    }

    protected override void Init()
    {
        GameController.onGameViewChanged += OnGameViewChanged;
        GamblingRoomController.onGamblingStarted += OnGamblingStarted;
        GamblingRoomController.onBoostRewardEarned += OnBoostRewardEarned;

        // Adds 3 only when the balance is below 3, so a balance of 1 becomes 4, not 3.
        if (CurrencyController.GetToken() < 3)
        {
            CurrencyController.ModifyToken(3, false);
        }

        t00700_Gambling_0_SwitchTo.SetActive(true);
    }

    private void OnGameViewChanged()
    {
        if (GameController.gameViewType == GameViewType.GAMBLING)
        {
            t00700_Gambling_0_SwitchTo.SetActive(false);
            t00700_Gambling_1_Activate.SetActive(true);
        }
        else if (GameController.gameViewType == GameViewType.ROOM)
        {
            // OnCompleted also runs Cleanup, so later view changes no longer reach this step.
            OnCompleted();
        }
    }

    private void OnGamblingStarted()
    {
        OnLogicallyCompleted();
    }

    private void OnBoostRewardEarned()
    {
        t00700_Gambling_1_Activate.SetActive(false);
        t00700_Gambling_2_SwitchBack.SetActive(true);
    }

    protected override void OnSkip()
    {
    }

    protected override void Cleanup()
    {
        GameController.onGameViewChanged -= OnGameViewChanged;
        GamblingRoomController.onGamblingStarted -= OnGamblingStarted;
        GamblingRoomController.onBoostRewardEarned -= OnBoostRewardEarned;
    }
}
