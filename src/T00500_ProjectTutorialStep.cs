/*
 * Guides the player through one project. When any project starts, the start hint switches to a
 * completion hint. A failed project brings the start hint back for another attempt. A completed
 * project ends the step with logical and full completion.
 */
using UnityEngine;

public class T00500_ProjectTutorialStep : TutorialStepBase
{
    public GameObject t00500_Project_0_Start;
    public GameObject t00500_Project_1_Completion;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00500_Project;
    }

    protected override void Init()
    {
        ProjectController.onProjectStarted += OnProjectStarted;
        ProjectController.onProjectFailed += OnProjectFailed;
        ProjectController.onProjectCompleted += OnProjectCompleted;

        t00500_Project_0_Start.SetActive(true);
    }

    /// <summary>
    /// No project data is checked, so a project started in any room advances the hints.
    /// </summary>
    private void OnProjectStarted(ProjectData pd)
    {
        t00500_Project_0_Start.SetActive(false);
        t00500_Project_1_Completion.SetActive(true);
    }

    private void OnProjectFailed(ProjectData pd)
    {
        t00500_Project_0_Start.SetActive(true);
        t00500_Project_1_Completion.SetActive(false);
    }

    private void OnProjectCompleted(ProjectData pd)
    {
        OnLogicallyCompleted();
        OnCompleted();
    }

    protected override void OnSkip()
    {
    }

    protected override void Cleanup()
    {
        ProjectController.onProjectStarted -= OnProjectStarted;
        ProjectController.onProjectFailed -= OnProjectFailed;
        ProjectController.onProjectCompleted -= OnProjectCompleted;
    }
}
