/*
 * Rewards the player with coins for time spent away. When the app pauses, the save time is
 * recorded as the moment of going offline, and a local notification is scheduled for when the
 * offline cap would be reached. After a network time sync, if at least 1200 s have passed, coins
 * per second × capped elapsed time are added to the stored reward. That total is then limited to
 * the cost of a prestige upgrade at PRESTIGE_UPGRADECOST_PERCENT_CAP. Clicking the button pays the
 * reward through GamblingRoomController's animated coroutine, clears it, and later triggers a
 * special offer.
 */
using System.Collections;
using UnityEngine;

public class OfflineCoinController : MonoBehaviour
{
    public const float CALCULATION_TIME_THRESHOLD_IN_SECONDS = 1200; // 20 minutes
    /// <summary>
    /// Percentage passed to GetRequiredMoneyForPrestigeUpgrade to get the ceiling on stored offline
    /// coins.
    /// </summary>
    public const int PRESTIGE_UPGRADECOST_PERCENT_CAP = 90;

    // Singleton
    private static OfflineCoinController _instance;
    public static OfflineCoinController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OfflineCoinController>();
            }
            return _instance;
        }
    }

    private bool started;
    public float buttonVisibleTimeAfterClick = 1.6f;

    private GameObject offlineCoinButton;
    private OfflineCoinState offlineCoinState;
    private CommonRoomEffects commonRoomEffects;

    public delegate void OfflineCoinCollected(BigInteger value);
    public static event OfflineCoinCollected onOfflineCoinCollected = delegate { };

    private void BindWithModel()
    {
        offlineCoinState = GameState.instance.offlineCoinState;
    }

    private void BindWithUI()
    {
        offlineCoinButton = GameObject.Find("OfflineCoinButton");
    }

    private void BindWithEffects()
    {
        commonRoomEffects = FindObjectOfType<CommonRoomEffects>();
    }

    public static BigInteger OfflineCoinReward
    {
        get { return instance.offlineCoinState.coinReward; }
    }
    
    private void Awake()
    {
        BindWithModel();
        BindWithUI();
        BindWithEffects();

        // Sync drives reward calculation, so elapsed time is measured against network-synced time.
        GameClient.onNetworkTimeSync += OnNetworkTimeSynced;
    }

    private void OnDestroy()
    {
        GameClient.onNetworkTimeSync -= OnNetworkTimeSynced;
    }

    void Start()
    {
        offlineCoinButton.SetActive(false);
        started = true;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Marks the moment of going offline; GetCappedElapsedTimeInSeconds measures from this
            // value.
            GameState.instance.lastWentToOfflineSaveTime = GameState.instance.saveTime;

            ScheduleLocalNotif();
        }
    }

    void ScheduleLocalNotif()
    {
        string inactivityNotifTitle = GameData.instance.generalData.OfflineCoinNotifNotSyncedTitle;
        string inactivityNotifMessage = GameData.instance.generalData.OfflineCoinNotifNotSyncedMessage;

        // Uses the synced text only when the client is synced; otherwise it keeps the not-synced
        // variant.
        if (GameClient.IsSynced())
        {
            inactivityNotifTitle = GameData.instance.generalData.OfflineCoinNotifTitle;
            inactivityNotifMessage = GameData.instance.generalData.OfflineCoinNotifMessage;
        }

        System.DateTime notifTime = GameClient.GetLocalTime().AddHours(GameData.instance.generalData.OfflineCoinCapInHours);
        LocalNotificationManager.ScheduleLocalNotification(LocalNotificationManager.NotificationType.OfflineCoinCapReached, inactivityNotifTitle, inactivityNotifMessage, notifTime);
    }

    private bool IsCalculationTimeThresholdPassed()
    {
        return GameState.GetElapsedTimeSinceWentToOfflineInSeconds() >= CALCULATION_TIME_THRESHOLD_IN_SECONDS;
    }

    public void OnButtonClick()
    {
        // The amount is passed to the coroutine before the stored reward is zeroed, so payout and
        // event both get the full value.
        StartCoroutine(GamblingRoomController.instance.CollectCoinRewardAnimated(offlineCoinState.coinReward));
        onOfflineCoinCollected(offlineCoinState.coinReward);
        offlineCoinState.coinReward = 0;
        commonRoomEffects.OnOfflineCoinCollectedAt(offlineCoinButton);
        SetOfflineCoinButtonActivation(false);
        StartCoroutine(HideButtonAfterEffect());
    }

    IEnumerator HideButtonAfterEffect()
    {
        yield return new WaitForSeconds(buttonVisibleTimeAfterClick);
        offlineCoinButton.SetActive(false);
        // After the button hides, a random wait of 60 to 300 seconds passes before a special offer
        // is generated.
        yield return new WaitForSeconds(Random.Range(60.0F, 300.0F));            
        SpecialOfferUI.instance.GenerateSpecialOffer();
    }

    private void OnNetworkTimeSynced()
    {
        // Shorter absences add nothing, but the button still shows any reward that was already
        // stored.
        if (IsCalculationTimeThresholdPassed())
        {
            UpdateOfflineCoinReward();
        }

        bool isRewardAvailable = 0 < offlineCoinState.coinReward;
        offlineCoinButton.SetActive(isRewardAvailable);
        SetOfflineCoinButtonActivation(isRewardAvailable);
    }

    private void UpdateOfflineCoinReward()
    {
        BigInteger coinForElapsedTime = GetCoinForElapsedTime();
        offlineCoinState.coinReward += coinForElapsedTime;

        // Stored offline coins can never exceed this prestige-upgrade cost, even after several
        // absences.
        BigInteger prestigeUpgradeThresholdValue = PrestigeRoomController.instance.GetRequiredMoneyForPrestigeUpgrade(PRESTIGE_UPGRADECOST_PERCENT_CAP);
        if (prestigeUpgradeThresholdValue < offlineCoinState.coinReward)
        {
            offlineCoinState.coinReward = prestigeUpgradeThresholdValue;
        }
    }

    private BigInteger GetCoinForElapsedTime()
    {
        return CharacterBoostController.GetCoinPerSecond() * GetCappedElapsedTimeInSeconds();
    }

    private BigInteger GetCappedElapsedTimeInSeconds()
    {
        BigInteger elapsedTime = new BigInteger(GameState.GetElapsedTimeSinceWentToOfflineInSeconds());
        // Resets the offline start to the current save time, so the same span is not counted again
        // on the next sync.
        GameState.instance.lastWentToOfflineSaveTime = GameState.instance.saveTime;

        // The cap converts hours to whole seconds. With a 2-hour cap, an absence of 9000 s is
        // counted as 7200 s.
        BigInteger cap = new BigInteger(System.Convert.ToInt64(System.TimeSpan.FromHours(GameData.instance.generalData.OfflineCoinCapInHours).TotalSeconds));
        if (cap < elapsedTime)
        {
            elapsedTime = cap;
        }

        return elapsedTime;
    }

    /// <summary>
    /// An active button scales and accepts clicks. An inactive one plays the rotation tween and
    /// ignores clicks.
    /// </summary>
    private void SetOfflineCoinButtonActivation(bool isActive)
    {
        SetTweenScale(isActive);
        SetTweenRotation(!isActive);

        offlineCoinButton.GetComponent<UnityEngine.UI.Button>().interactable = isActive;
    }

    private void SetTweenScale(bool isActive)
    {
        TweenScale tweenScale = offlineCoinButton.GetComponent<TweenScale>();
        tweenScale.enabled = isActive;
        // Each tween restarts from its beginning. When a tween is turned off, the transform is
        // reset so the button is not left mid-animation.
        tweenScale.ResetToBeginning();
        if (isActive)
        {
            tweenScale.PlayForward();
        }
        else
        {
            offlineCoinButton.transform.localScale = Vector3.one;
        }
    }

    private void SetTweenRotation(bool isActive)
    {
        TweenRotation tweenRotation = offlineCoinButton.GetComponent<TweenRotation>();
        tweenRotation.enabled = isActive;
        tweenRotation.ResetToBeginning();
        if (isActive)
        {
            tweenRotation.PlayForward();
        }
        else
        {
            offlineCoinButton.transform.localRotation = Quaternion.identity;
        }
    }
}
