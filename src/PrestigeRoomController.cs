/*
 * Runs the prestige room's upgrade loop. Awake binds the persisted prestige state, the UI and the
 * graphics. Start refreshes them and subscribes to coin and outro events. OnUpgrade charges the
 * cost, advances the level and chains cutscenes that end by fading in the new level's graphics.
 * Boosts from the prestige level and the playthrough index are combined in GetAllBoostPercent and
 * exposed statically so other code can scale values with them. A one-time conditional tutorial
 * counts how often the player leaves the prestige view while an upgrade is affordable, and shows a
 * hint on a later return to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrestigeRoomController : MonoBehaviour {
    public delegate void PrestigeRoomUpgrade();

    /// <summary>
    /// Both events start with an empty delegate, so they can be invoked without a null check even
    /// when nothing has subscribed.
    /// </summary>
    public static event PrestigeRoomUpgrade onPrestigeRoomUpgraded = delegate { };

    public delegate void PrestigeRoomComplete();

    public static event PrestigeRoomComplete onPrestigeRoomCompleted = delegate { };

    private static PrestigeRoomController _instance;

    /// <summary>
    /// Looks up the first PrestigeRoomController in the scene and caches it. The static accessors
    /// (Level, UpgradeCost, GetAllBoostPercent) all go through this property.
    /// </summary>
    public static PrestigeRoomController instance {
        get {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<PrestigeRoomController> ();
            return _instance;
        }
    }

    public AudioClip prestigeLevelupAudioClip;

    private PrestigeRoomState prestigeRoomState;
    private PrestigeRoomUI prestigeRoomUI;
    private PrestigeRoomGFX prestigeRoomGFX;

    /// <summary>
    /// Set once the conditional tutorial is shown, so the next successful upgrade knows it must
    /// hide it.
    /// </summary>
    bool isConditionalTutorialShown;

    /// <summary>
    /// Extra boost of 10 percent for each playthrough after the first, computed in BindWithModel.
    /// </summary>
    int worldSaviorBoostPercent;

    /// <summary>
    /// Tracks the conditional tutorial: the view seen before the latest view change, and how many
    /// times in a row the player left the prestige view while an upgrade was affordable.
    /// </summary>
    protected class ConditionalTutorialInfo {
        private const int requiredSequentialFailCount = 2;

        public GameViewType previousGameViewType;
        public int sequentialUpgradeFailCount;

        public bool AreConditionsMet()
        {
            return IsRequiredSequentialFailCountReached() &&
                GameController.gameViewType == GameViewType.PRESTIGE;
        }

        private bool IsRequiredSequentialFailCountReached()
        {
            return sequentialUpgradeFailCount >= requiredSequentialFailCount;
        }
    }

    /// <summary>
    /// Stays null until the main tutorial is completed, and also stays null if the saved state
    /// marks the conditional tutorial as completed.
    /// </summary>
    ConditionalTutorialInfo conditionalTutorialInfo;
	
    public static int Level {
        get { return instance.prestigeRoomState.level; }
    }

    public static BigInteger UpgradeCost {
        get { return instance.prestigeRoomState.UpgradeCost; }
    }

    /// <summary>
    /// Binding happens in Awake so that the state, UI and GFX references are set before Start calls
    /// UpdateUI and SetCurrentLevelGFX.
    /// </summary>
    void Awake () {
        BindWithModel ();
        BindWithUI ();
        BindWithGFX ();
    }

    void Start () {
        UpdateUI ();
        SetCurrentLevelGFX ();

        CurrencyController.onCoinModified += UpdateUpgradeAvailability;
        OutroController.instance.OnOutroStarted += OnOutroStarted;
        OutroController.instance.OnOutroCompleted += SetCurrentLevelGFX;

        SetupConditionalTutorialConditions();
	}

    void OnDestroy () {
        CurrencyController.onCoinModified -= UpdateUpgradeAvailability;
        TutorialController.onTutorialCompleted -= InitConditionalTutorialInfoAfterNormalTutorialCompletion;
        GameController.onGameViewChanged -= OnGameViewChanged;
    }
    
    /// <summary>
    /// Does nothing if the saved state already marks the conditional tutorial as completed.
    /// Otherwise it starts tracking now, or defers tracking until the main tutorial finishes.
    /// </summary>
    private void SetupConditionalTutorialConditions()
    {
        if (!prestigeRoomState.isConditionalTutorialCompleted)
        {
            if (TutorialController.IsTutorialCompleted())
            {
                InitConditionalTutorialInfo();
            }
            else
            {
                TutorialController.onTutorialCompleted += InitConditionalTutorialInfoAfterNormalTutorialCompletion;
            }
        }
    }

    /// <summary>
    /// Unsubscribes itself after running, so tracking is initialised only once.
    /// </summary>
    private void InitConditionalTutorialInfoAfterNormalTutorialCompletion()
    {
        InitConditionalTutorialInfo();
        TutorialController.onTutorialCompleted -= InitConditionalTutorialInfoAfterNormalTutorialCompletion;
    }

    private void InitConditionalTutorialInfo()
    {
        // The view-change handler is subscribed only here, after the info object exists, so
        // OnGameViewChanged never sees a null conditionalTutorialInfo.
        GameController.onGameViewChanged += OnGameViewChanged;

        conditionalTutorialInfo = new ConditionalTutorialInfo();
        conditionalTutorialInfo.previousGameViewType = GameController.gameViewType;
        conditionalTutorialInfo.sequentialUpgradeFailCount = 0;
    }

    private void OnApplicationPause(bool paused)
    {
        // Schedules the reminder only when the app goes to the background, more upgrades exist,
        // and coins plus the pending offline reward still fall short of the cost.
        if (paused && prestigeRoomState.HasMoreUpgrade() && !HasEnoughMoneyForPrestigeUpgrade())
            ScheduleLocalNotif();
    }

    private void ScheduleLocalNotif()
    {
        // Levels 17 and above fill the "<prestige>" placeholder in the title and message with
        // "Rocket"; lower levels use "Casino".
        string prestige = prestigeRoomState.level >= 17 ? "Rocket" : "Casino";
        string notifTitle = GameData.instance.generalData.NextPrestigeLevelNotifTitle;
        notifTitle = notifTitle.Replace("<prestige>", prestige);
        string notifMessage = GameData.instance.generalData.NextPrestigeLevelNotifMessage;
        notifMessage = notifMessage.Replace("<prestige>", prestige);

        System.DateTime notifDateTime;
        // The notification is skipped when no time can be estimated. The estimate targets 90
        // percent of the upgrade cost rather than the full cost.
        if (CalculateRequiredTimeForNextPrestigeLevelFromCPS(out notifDateTime, 90))
        {
            LocalNotificationManager.ScheduleLocalNotification(LocalNotificationManager.NotificationType.EnoughCoinForNextPrestigeLevel, notifTitle, notifMessage, notifDateTime);
        }
    }

    private bool CalculateRequiredTimeForNextPrestigeLevelFromCPS(out System.DateTime result, int percent)
    {
        bool success = false;
        result = new System.DateTime();
        
        BigInteger requiredMoney = GetRequiredMoneyForPrestigeUpgrade(percent);
        if (requiredMoney > 0 && CharacterBoostController.GetCoinPerSecond() > 0)
        {
            // Integer division gives whole seconds. For example, 5000 coins missing at 2 coins per
            // second gives 2500 seconds.
            BigInteger requiredSeconds = requiredMoney / CharacterBoostController.GetCoinPerSecond();
            double requiredTimeInSeconds = double.MaxValue;
            // The BigInteger is converted to double through its string form. The method's success
            // flag comes from this parse.
            success = double.TryParse(requiredSeconds.ToString(), out requiredTimeInSeconds);
            // The delay is never shorter than 1200 seconds, and the lines below cap it at 365
            // days.
            requiredTimeInSeconds = System.Math.Max(requiredTimeInSeconds, 1200);

            double maxOneYearInSeconds = System.TimeSpan.FromDays(365).TotalSeconds;
            if (maxOneYearInSeconds < requiredTimeInSeconds)
            {
                requiredTimeInSeconds = maxOneYearInSeconds;
            }

            result = GameClient.GetLocalTime().Add(System.TimeSpan.FromSeconds(requiredTimeInSeconds));
        }

        return success;
    }
    
    public BigInteger GetRequiredMoneyForPrestigeUpgrade(int percent = 100)
    {
        // Returns the coins still missing for the given percentage of the cost, floored at zero.
        // For example, a cost of 1000 at 90 percent is 900; with 400 coins held, 500 is returned,
        // and with 1000 coins held, 0 is returned.
        BigInteger prestigeUpgradeCost = (prestigeRoomState.UpgradeCost * percent) / 100;
        BigInteger availableMoney = CurrencyController.GetCoin();
        BigInteger moneyDelta = prestigeUpgradeCost - availableMoney;
        if (moneyDelta < 0)
            moneyDelta = 0;
        return moneyDelta;
    }

    private bool HasEnoughMoneyForPrestigeUpgrade()
    {
        // Counts the pending offline coin reward as money the player already has.
        return (GetRequiredMoneyForPrestigeUpgrade() - OfflineCoinController.OfflineCoinReward <= 0);
    }

    private bool IsRequiredTimeLessThanOfflineCoinCap(double requiredTimeInSeconds)
    {
        double ONE_HOUR_TO_SECOND = 3600;
        // Returns false only when the offline cap, converted from hours to seconds, is shorter
        // than the requested time.
        if (GameData.instance.generalData.OfflineCoinCapInHours * ONE_HOUR_TO_SECOND < requiredTimeInSeconds)
        {
            return false;
        }

        return true;
    }

    private void BindWithModel () {
        prestigeRoomState = GameState.instance.prestigeRoomState;
        prestigeRoomState.Init ();

        // A playthrough index of 1 gives 0, which GetAllBoostPercent skips; an index of 3 gives
        // 20.
        worldSaviorBoostPercent = (GameState.instance.globalState.currentPlayThroughIndex - 1) * 10;
    }

    private void BindWithUI () {
        prestigeRoomUI = GameObject.FindObjectOfType<PrestigeRoomUI> ();
        prestigeRoomUI.SetController (this);
    }

    private void BindWithGFX () {
        prestigeRoomGFX = GameObject.FindObjectOfType<PrestigeRoomGFX>();
    }

    private void UpdateUI () {
        // Passes the highest reachable level, which is one less than the level count.
        prestigeRoomUI.UpdateLevel (prestigeRoomState.level, prestigeRoomState.LevelCount - 1);
        prestigeRoomUI.UpdateUpgradeCost (prestigeRoomState.UpgradeCost);
        prestigeRoomUI.UpdateBonus (GetAllBoostPercent());
    }

    /// <summary>
    /// Runs on every coin change, keeping the upgrade button and the cost progress bar in step with
    /// the balance.
    /// </summary>
    public void UpdateUpgradeAvailability () {
        prestigeRoomUI.UpdateUpgradeAvailability (CanUpgrade ());
        prestigeRoomUI.UpdateCostProgress (CurrencyController.GetCurrentCoinToValueProgressAsFloat (prestigeRoomState.UpgradeCost));
    }

    void SetCurrentLevelGFX () {
        prestigeRoomGFX.SetActiveLevel (Level);
        prestigeRoomGFX.SetActiveCharacters (prestigeRoomState.ActiveCharacters);
    }

    public void OnUpgrade () {
        if (CanUpgrade()) {
            // The cost is deducted before Upgrade is called; Upgrade itself only advances the
            // level and does not charge.
            CurrencyController.ModifyCoin (-prestigeRoomState.UpgradeCost);            
            Upgrade();

            // A successful upgrade breaks the streak of leaving the prestige view with an
            // affordable upgrade.
            if (conditionalTutorialInfo != null)
            {
                conditionalTutorialInfo.sequentialUpgradeFailCount = 0;
            }

            if (isConditionalTutorialShown)
            {
                TutorialController.HidePrestigeConditionalTutorial();
            }
        }
    }

    private bool CanUpgrade () {
        // Checks that applying the negative cost as a coin delta is allowed, meaning the balance
        // covers the cost.
        return prestigeRoomState.HasMoreUpgrade() &&
            CurrencyController.IsCoinDeltaAvailable (-prestigeRoomState.UpgradeCost);
    }
    
    public void Upgrade () {
        // When the next level would be 31, only the completion event fires. The level is not
        // incremented, and no UI update or cutscene follows.
        if (Level + 1 == 31) {
            onPrestigeRoomCompleted ();
            return;
        }

        // The level is raised before the event and the analytics log, so listeners such as
        // ProjectController.UpdateUI and the logged state both see the new level.
        prestigeRoomState.level++;
        onPrestigeRoomUpgraded ();
        AnalyticsManager.LogPrestigeRoomUpgrade (prestigeRoomState);
        prestigeRoomState.ResetRecordedTimes();
        UpdateUI ();
        
        PlayLevelUpCutscene ();
    }

    void PlayLevelUpCutscene () {
        // The cutscene starts before any branch, so every path below ends in
        // OnCustomCutsceneFinished, which plays the shared level-up cutscene.
        CutsceneController.instance.StartCutscene (false);

        // The Explosion level uses its own controller's callback. Other levels listed in
        // CustomLevels play a custom cutscene and continue from its finish event. All remaining
        // levels skip straight to the shared animation.
        if (Level == (int)CustomLevels.Explosion) {
            var explosion = GameObject.FindObjectOfType<ExplosionCutsceneController> ();
            explosion.Play (delegate { OnCustomCutsceneFinished (); });
        } else if (System.Enum.IsDefined (typeof (CustomLevels), Level)) {
            EventDelegate.Add (CutsceneController.instance.onCutsceneFinished, delegate { OnCustomCutsceneFinished (); });
            CutsceneController.instance.PlayCustomCutscene (Level, true);
        } else {
            OnCustomCutsceneFinished ();
        }
    }

    public void OnCustomCutsceneFinished () {
        StartCoroutine (UpdateGFXAnimated ());
    }

    public IEnumerator UpdateGFXAnimated () {
        // When the level-up cutscene reports that it has finished, OnPrestigeLevelUpFinished stops
        // the cutscene.
        EventDelegate.Add (CutsceneController.instance.onCutsceneFinished, delegate { OnPrestigeLevelUpFinished (); });
        CutsceneController.instance.PlayPrestigeLevelUpCutscene ();

        AudioManager.PlayClip (prestigeLevelupAudioClip, 0.0f, true, CutsceneController.CutsceneLength);

        float animStepDuration = 2.5f;
        float meteorShowWaitTime = 0.0f;
        // Levels after Explosion, and the MeteorSighting level, wait 5 seconds before the second
        // audio cue; all other levels play it at once.
        if (Level > (int)CustomLevels.Explosion || Level == (int)CustomLevels.MeteorSighting) {
            meteorShowWaitTime = 5.0f;
        }

        yield return new WaitForSeconds (meteorShowWaitTime);
        AudioManager.PlayClip (prestigeLevelupAudioClip, 1.0f, true, -1.0f);

        // After a further 2.5 seconds, the new level fades in, and the fade also lasts 2.5
        // seconds.
        yield return new WaitForSeconds (animStepDuration);
        prestigeRoomGFX.FadeInLevel (Level, animStepDuration);
    }

    public void OnPrestigeLevelUpFinished () {
        CutsceneController.instance.StopCutscene ();
    }

    /// <summary>
    /// Returns only the extra amount, not the boosted total. For example, a base of 1000 with an 80
    /// percent boost returns 800.
    /// </summary>
    public static BigInteger GetBoostValue (BigInteger baseValue) {
        return baseValue * GetAllBoostPercent() / 100;
    }

    /// <summary>
    /// Combines the two boosts multiplicatively, using integer division. For example, a level boost
    /// of 50 and a playthrough boost of 20 give 150 * 120 / 100 = 180, and the method returns 80.
    /// </summary>
    public static int GetAllBoostPercent () {
        int result = instance.prestigeRoomState.PrestigeLevelBoostPercent + 100;

        if (instance.worldSaviorBoostPercent > 0)
        {
            result = (result * (100 + instance.worldSaviorBoostPercent)) / 100;
        }
        
        return result - 100;
    }

    /// <summary>
    /// Returns the total multiplier as a percentage, for example 180 rather than 80.
    /// </summary>
    public static int GetAllBoostPercentUI()
    {
        return GetAllBoostPercent() + 100;
    }

    /// <summary>
    /// Clears the room's graphics for the outro. The OnOutroCompleted subscription in Start
    /// restores them through SetCurrentLevelGFX.
    /// </summary>
    void OnOutroStarted () {
        prestigeRoomGFX.SetActiveLevel (0);
        prestigeRoomGFX.SetActiveCharacters (null);
    }

    void OnGameViewChanged()
    {
        // View changes are evaluated only while an upgrade is affordable. The previous view is
        // still recorded on every change, so a departure is always judged against the view that
        // came immediately before.
        if (CanUpgrade())
        {
            UpdateConditionalTutorial();
        }
        
        conditionalTutorialInfo.previousGameViewType = GameController.gameViewType;
    }

    void UpdateConditionalTutorial()
    {
        // A move from the prestige view to any other view counts as one more failed upgrade
        // opportunity.
        if (conditionalTutorialInfo.previousGameViewType == GameViewType.PRESTIGE &&
            GameController.gameViewType != GameViewType.PRESTIGE)
        {
            conditionalTutorialInfo.sequentialUpgradeFailCount += 1;
        }

        // The hint appears once the count reaches 2 and the player is back in the prestige view.
        // Marking the saved state as completed and unsubscribing ensure it is never shown again.
        if (conditionalTutorialInfo.AreConditionsMet())
        {
            TutorialController.ShowPrestigeConditionalTutorial();
            isConditionalTutorialShown = true;
            prestigeRoomState.isConditionalTutorialCompleted = true;
            GameController.onGameViewChanged -= OnGameViewChanged;
        }
    }
}
