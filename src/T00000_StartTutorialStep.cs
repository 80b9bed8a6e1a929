/*
 * First tutorial step, which ends at once. After a zero-second wait it reports logical and full
 * completion. Skipping only stops that pending coroutine.
 */
using System.Collections;
using UnityEngine;

public class T00000_StartTutorialStep : TutorialStepBase
{
    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00000_Start;
    }

    protected override void Init()
    {
        StartCoroutine(CompleteAfterTime(0f));
    }

    private IEnumerator CompleteAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        OnLogicallyCompleted();
        OnCompleted();
    }

    protected override void OnSkip()
    {
        StopAllCoroutines();
    }
}
