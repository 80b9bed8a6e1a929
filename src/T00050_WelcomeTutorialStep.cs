/*
 * Shows the welcome UI and moves to the prestige view. After waitTime it returns to the room view
 * and reports logical completion. One second later the step finishes. Skipping stops the pending
 * coroutine.
 */
using System.Collections;
using UnityEngine;


public class T00050_WelcomeTutorialStep : TutorialStepBase
{
    public GameObject welcomeUI;
    public float waitTime = 3f;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00050_Welcome;
    }

    protected override void Init()
    {
        welcomeUI.SetActive(true);
        StartCoroutine(CompleteAfterTime(waitTime));

        GameController.TransitionToView(GameViewType.PRESTIGE);
    }


    private IEnumerator CompleteAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        GameController.TransitionToView(GameViewType.ROOM);
        OnLogicallyCompleted();

        yield return new WaitForSeconds(1f);
        OnCompleted();
    }

    protected override void OnSkip()
    {
        StopAllCoroutines();
    }
}
