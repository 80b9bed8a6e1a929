/*
 * Runs timed coin-goal projects. UpdateUI marks which room may start the current project.
 * StartProject begins a timer coroutine, and coins credited through AddCoinToProject complete the
 * project once they reach its goal. If the timer runs out first, the project fails. Completing a
 * project pays a reward boosted by the prestige room and advances the saved index that selects the
 * next project. Repeated failures can trigger a one-time conditional tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ProjectController : MonoBehaviour
{
    public delegate void ProjectStarted(ProjectData pd);
    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised with no subscribers.
    /// </summary>
    public static event ProjectStarted onProjectStarted = delegate {};

    public delegate void ProjectFailed(ProjectData pd);
    public static event ProjectFailed onProjectFailed = delegate {};

    public delegate void ProjectCompleted(ProjectData pd);
    public static event ProjectCompleted onProjectCompleted = delegate {};

    private static ProjectController _instance;

    public static ProjectController instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<ProjectController>();
            return _instance;
        }
    }

    private ProjectData CurrentProject
    {
        get { return projectState.CurrentProjectData; }
    }

    /// <summary>
    /// The number of consecutive failures needed to show the project conditional tutorial.
    /// </summary>
    private const int requiredSequentialFailCount = 2;

    [HideInInspector]
    public bool isProjectInProgress = false;

    private ProjectState projectState;
    private ProjectUI projectUI;

    /// <summary>
    /// Progress for the running project. CleanUpProject resets both values.
    /// </summary>
    private float timeProgress = 0;
    private BigInteger coinProgress = new BigInteger(0);
    /// <summary>
    /// Kept only in memory; CompleteProject resets it to zero.
    /// </summary>
    private int sequentialFailsCount = 0;

    void Awake()
    {
        // Subscribed in Awake, so a prestige level change refreshes the reward text, which
        // includes the prestige boost.
        PrestigeRoomController.onPrestigeRoomUpgraded += UpdateUI;

        BindWithModel();
        BindWithUI();
    }

    void Start()
    {
        RoomController.onRoomUpgraded += OnRoomUpgraded;

        UpdateUI();
    }

    void OnDestroy()
    {
        PrestigeRoomController.onPrestigeRoomUpgraded -= UpdateUI;
        RoomController.onRoomUpgraded -= OnRoomUpgraded;
    }

    private void BindWithModel()
    {
        projectState = GameState.instance.projectState;
        projectState.Init();
    }

    private void BindWithUI()
    {
        projectUI = GameObject.FindObjectOfType<ProjectUI>();
        projectUI.SetController(this);
    }

    private void UpdateUI()
    {
        // While a project runs, the requirement texts and the progress bars are left untouched so
        // the running values are not reset to zero.
        if (!isProjectInProgress)
        {
            foreach (RoomController roomController in RoomController.roomControllers)
            {
                // Every room is cleared first, so only the current project's requirement room ends
                // up flagged.
                roomController.CanStartProjectInRoom = false;
            }

            // After the last project there is none left to offer, so no room can start one.
            if (CurrentProject != null)
            {
                var roomC = RoomController.roomControllers[CurrentProject.requirementRoomId];
                roomC.CanStartProjectInRoom = CanStartProject();

                projectUI.UpdateRequirements(roomC.DisplayName, CurrentProject.requirementRoomLevel);
                projectUI.UpdateProjectName(CurrentProject.name);
                projectUI.UpdateAvatar(CurrentProject.character);
                projectUI.UpdateRewardTexts(CurrentProject.goalCoin, GetCurrentProjectRewardValue());
                projectUI.UpdateCoinProgress(0, CurrentProject.goalCoin);
                projectUI.UpdateTimeProgress(0f, CurrentProject.goalTime);
            }
        }

        projectUI.UpdateActivePanel();
    }
    
    private BigInteger GetCurrentProjectRewardValue()
    {
        BigInteger rewardValue = CurrentProject.goalCoin;
        // For example, a goal of 1000 coins with a 20 percent reward gives 1200. With an 80
        // percent prestige boost, the result is 1200 + 960 = 2160.
        rewardValue += rewardValue * CurrentProject.rewardPercentage / 100;
        rewardValue += PrestigeRoomController.GetBoostValue(rewardValue);

        return rewardValue;
    }

    private void OnRoomUpgraded()
    {
        UpdateUI();
    }

    private bool CanStartProject()
    {
        int currentLevelOfProjectRoom = GameState.instance.roomStates[CurrentProject.requirementRoomId].level;
        return CurrentProject.requirementRoomLevel <= currentLevelOfProjectRoom;
    }

    public static string GetProjectCharacterName()
    {
        return instance.CurrentProject.character;
    }

    public static int GetProjectRequirementRoomId()
    {
        return instance.CurrentProject.requirementRoomId;
    }

    public void StartProject()
    {
        if (!isProjectInProgress)
        {
            isProjectInProgress = true;

            UpdateUI();

            // UpdateUI runs before the event, once isProjectInProgress is already true.
            onProjectStarted(projectState.CurrentProjectData);
            StartCoroutine(ProjectTimer());
        }
    }

    private IEnumerator ProjectTimer()
    {
        // The loop yields before adding time, so progress starts on the next frame. It ends once
        // the accumulated time reaches the goal.
        do
        {
            yield return null;

            timeProgress += Time.deltaTime;

            projectUI.UpdateTimeProgress(timeProgress, CurrentProject.goalTime);
        }
        while (timeProgress < CurrentProject.goalTime);

        // The progress is clamped to the goal time, so the bar ends exactly full.
        timeProgress = CurrentProject.goalTime;
        projectUI.UpdateTimeProgress(timeProgress, CurrentProject.goalTime);

        FailProject();
    }
    
    public static void AddCoinToProject(BigInteger coinDelta)
    {
        instance.coinProgress += coinDelta;
        instance.projectUI.UpdateCoinProgress(instance.coinProgress, instance.CurrentProject.goalCoin);

        // For example, a goal of 500 with 450 already credited and 100 more added reaches 550,
        // which completes the project.
        if (instance.CurrentProject.goalCoin <= instance.coinProgress)
        {
            instance.CompleteProject();
        }
    }

    private void FailProject()
    {
        onProjectFailed(projectState.CurrentProjectData);
        
        AnalyticsManager.LogProjectFail(projectState.CurrentProjectData);

        // Clean-up runs before UpdateUI, because UpdateUI refreshes the project panels only when
        // no project is in progress.
        CleanUpProject();
        UpdateUI();

        if (!projectState.isConditionalTutorialCompleted)
        {
            // Failures are counted only after the main tutorial is completed.
            if (TutorialController.IsTutorialCompleted())
            {
                sequentialFailsCount += 1;
            }

            // The completed flag is set in the saved state, so this block is skipped from then on.
            if (sequentialFailsCount == requiredSequentialFailCount)
            {
                TutorialController.ShowProjectConditionalTutorial();
                projectState.isConditionalTutorialCompleted = true;
            }
        }
    }

    private void CompleteProject()
    {
        // The reward and the events use the finished project, because LastCompletedProject, which
        // selects CurrentProject, is advanced only afterwards.
        CollectProjectReward();

        onProjectCompleted(projectState.CurrentProjectData);

        AchievementsController.IncrementAchievement(AchievementData.AchievementName.CompleteProjects);

        AnalyticsManager.LogProjectCompletion(projectState.CurrentProjectData);

        CleanUpProject();
        sequentialFailsCount = 0;

        projectState.LastCompletedProject++;

        UpdateUI();
    }

    private void CleanUpProject()
    {
        // Stopping the coroutines halts ProjectTimer, so a project that has completed cannot later
        // fail when its timer runs out.
        StopAllCoroutines();
        coinProgress = 0;
        timeProgress = 0f;

        isProjectInProgress = false;
    }
    
    private void CollectProjectReward()
    {
        CurrencyController.ModifyCoin(GetCurrentProjectRewardValue());
    }
}
