/*
 * Prompts the player to activate a temporary boost. Activation reports logical completion and
 * switches to the use hint, and the step ends when a temporary boost finishes. The boost state
 * passed with either event is not inspected, so any boost counts.
 */
using UnityEngine;


public class T00800_BoosterTutorialStep : TutorialStepBase
{
    public GameObject t00800_Booster_0_Activate;
    public GameObject t00800_Booster_1_Use;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00800_Booster;
    }

    protected override void Init()
    {
        TemporaryBoostController.onTemporaryBoostActivated += OnBoosterActivated;
        TemporaryBoostController.onTemporaryBoostFinished += OnTemporaryBoostFinished;

        t00800_Booster_0_Activate.SetActive(true);
    }

    private void OnBoosterActivated(TemporaryBoostState temporaryBoostState)
    {
        OnLogicallyCompleted();
        t00800_Booster_0_Activate.SetActive(false);
        t00800_Booster_1_Use.SetActive(true);
    }

    private void OnTemporaryBoostFinished(TemporaryBoostState temporaryBoostState)
    {
        // Only the finish event ends the step; activation alone leaves it running.
        OnCompleted();
    }

    protected override void OnSkip()
    {
    }

    protected override void Cleanup()
    {
        TemporaryBoostController.onTemporaryBoostActivated -= OnBoosterActivated;
        TemporaryBoostController.onTemporaryBoostFinished -= OnTemporaryBoostFinished;
    }
}
