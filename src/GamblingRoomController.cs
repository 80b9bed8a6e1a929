/*
 * Runs the three-tier gambling reels: a spin picks a reward from per-tier data tables, the reel UI
 * plays it, and later UI callbacks pay it out and settle the token cost. The currentRewards array
 * is the shared state; a non-null slot marks that tier's reel as busy from OnGambling until
 * OnGamblingReelStopped clears it. Calls must follow the order OnGambling, then
 * OnGamblingReelRewardTextShown, then OnGamblingReelStopped. The displayed token count drops at
 * spin start, but the real token deduction happens only at reel stop. Coin payouts are scaled by
 * room averages and prestige boost, and they are paid in timed parts by a coroutine that
 * OfflineCoinController also uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using static GamblingTierData;

public class GamblingRoomController : MonoBehaviour
{
    /// <summary>
    /// Upper bound for Random.Range in GetRandomGamblingReward; the jackpot lookup starts at one
    /// below it.
    /// </summary>
    public const int GAMBLING_TIER_DATA_RANDOM_RANGE_MAX = 180;
    private const int TUTORIAL_REWARD_INDEX = 172;

    // Singleton
    private static GamblingRoomController _instance;
    public static GamblingRoomController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GamblingRoomController>();
            }
            return _instance;
        }
    }

    private GamblingRoomGFX gamblingRoomGFX;
    private GamblingRoomUI gamblingRoomUI;
    /// <summary>
    /// Token cost per tier, indexed by tierIndex: tier 0 costs 1, tier 1 costs 5, tier 2 costs 10.
    /// </summary>
    private readonly int[] TIER_COSTS = new int[] { 1, 5, 10 };
    /// <summary>
    /// One slot per tier holding the reward currently being spun, or null when that reel is idle.
    /// </summary>
    private GamblingReward[] currentRewards;

    public delegate void GamblingStarted();
    /// <summary>
    /// The events start with an empty delegate, so raising them with no subscribers does not need a
    /// null check.
    /// </summary>
    public static event GamblingStarted onGamblingStarted = delegate {};

    public delegate void CoinRewardEarned(BigInteger value);
    public static event CoinRewardEarned onCoinRewardEarned = delegate {};

    public delegate void BoostRewardEarned();
    public static event BoostRewardEarned onBoostRewardEarned = delegate {};

    // Wire Unity elements to Code elements
    void Awake()
    {
        // Binding happens in Awake so gamblingRoomUI already exists when Start calls
        // UpdateAllLuckBonus.
        BindWithGFX();
        BindWithUI();

        CurrencyController.onTokenModified += UpdateUITokenPile;

        // Three slots, one for each entry of TIER_COSTS.
        currentRewards = new GamblingReward[3];
    }

    private void Start()
    {
        CharacterBoostController.onCharacterUpgrade += OnCharacterUpgraded;

        UpdateAllLuckBonus();
    }

    void OnDestroy()
    {
        // Unsubscribes from the static events, which would otherwise keep calling into this
        // destroyed instance.
        CurrencyController.onTokenModified -= UpdateUITokenPile;
        CharacterBoostController.onCharacterUpgrade -= OnCharacterUpgraded;
    }

    private void BindWithGFX()
    {
        gamblingRoomGFX = FindObjectOfType<GamblingRoomGFX>();
    }

    private void BindWithUI()
    {
        gamblingRoomUI = FindObjectOfType<GamblingRoomUI>();
        gamblingRoomUI.SetController(this);
    }

    /// <summary>
    /// A spin starts only when the tier is affordable and idle. If the player can afford it but the
    /// reel is busy, the call does nothing.
    /// </summary>
    public void OnGambling(int tierIndex)
    {
        if (CanAffordGambling(tierIndex) && !IsGamblingInProgress(tierIndex))
        {
            // The reward is decided up front so the reel can show its name while it spins.
            currentRewards[tierIndex] = GetRandomGamblingReward(tierIndex);

            // Only the displayed token value changes here; CurrencyController.ModifyToken in
            // OnGamblingReelStopped applies the real charge.
            CurrencyController.ModifyTokenDisplayedValue(-TIER_COSTS[tierIndex]);
            gamblingRoomUI.StartGamblingReel(tierIndex, GetRewardDisplayName(currentRewards[tierIndex]));

            AchievementsController.IncrementAchievement(AchievementData.AchievementName.UseGambling);

            onGamblingStarted();
        }
        else if (!CanAffordGambling(tierIndex))
        {
            // In the first session (counter 0) the one-time offer panel opens; in later sessions
            // the in-app panel opens if one exists. The counter increases in both cases.
            if (GameState.instance.inAppSession == 0)
            {
                InAppPopUpUI.instance.ShowOnceInALifePanel();
            }
            else if (InAppUI.instance != null)
            {
                InAppUI.instance.ShowInAppPanel(true);

                AnalyticsManager.LogIAPMenuOpened();
            }
            GameState.instance.inAppSession++;
        }
    }

    /// <summary>
    /// Called by the reel UI when the reward text appears. It grants the reward and plays the
    /// matching effect at the reel's world position. The slot stays set so OnGamblingReelStopped
    /// can finish the spin.
    /// </summary>
    public void OnGamblingReelRewardTextShown(int tierIndex)
    {
        if (currentRewards[tierIndex] != null)
        {
            ConsumeGamblingReward(currentRewards[tierIndex]);

            if (currentRewards[tierIndex].type == RewardType.BOOST)
            {
                gamblingRoomGFX.OnGamblingBoostReward(tierIndex, gamblingRoomUI.GetGamblingReelWorldPosition(tierIndex));

                onBoostRewardEarned();
            }
            else if (currentRewards[tierIndex].type == RewardType.COIN)
            {
                // The coin value is computed again from the stored modifier, so it uses the room
                // average and prestige boost at payout time.
                BigInteger rewardValue = GetCoinRewardValue(currentRewards[tierIndex].value);

                AchievementsController.IncrementAchievement(AchievementData.AchievementName.WinCoins, rewardValue);
                gamblingRoomGFX.OnGamblingCoinReward(tierIndex, rewardValue, gamblingRoomUI.GetGamblingReelWorldPosition(tierIndex));

                onCoinRewardEarned(rewardValue);
            }
        }
    }

    /// <summary>
    /// Settles the spin: charges the tier cost with ModifyToken's second argument true, logs it,
    /// resets the reel, and frees the slot. The null check makes repeated calls harmless.
    /// </summary>
    public void OnGamblingReelStopped(int tierIndex)
    {
        if (currentRewards[tierIndex] != null)
        {
            CurrencyController.ModifyToken(-GetGamblingCost(tierIndex), true);
            LogTokenSpentOnGambling(tierIndex);
            gamblingRoomUI.ResetGamblingReel(tierIndex);

            AnalyticsManager.LogGambling(currentRewards[tierIndex].tier, currentRewards[tierIndex].type);

            currentRewards[tierIndex] = null;
        }
    }

    public static void OnCharacterHired(string newHiredCharacter)
    {
        instance.gamblingRoomGFX.OnNewCharacterHired(newHiredCharacter);
    }

    public static void UpdateCharactersGFX(List<string> activeCharacters)
    {
        instance.gamblingRoomGFX.SetActiveCharacters(activeCharacters);
    }

    /// <summary>
    /// Maps the tier index to its analytics item. An unknown index is logged as an error and
    /// recorded as Gambling1.
    /// </summary>
    private void LogTokenSpentOnGambling(int tierIndex)
    {
        AnalyticsTypes.ResourceItemID resourceItemId;
        switch ((Tier)tierIndex)
        {
            case Tier.TIER_1:
                resourceItemId = AnalyticsTypes.ResourceItemID.Gambling1;
                break;
            case Tier.TIER_2:
                resourceItemId = AnalyticsTypes.ResourceItemID.Gambling2;
                break;
            case Tier.TIER_3:
                resourceItemId = AnalyticsTypes.ResourceItemID.Gambling3;
                break;
            default:
                resourceItemId = AnalyticsTypes.ResourceItemID.Gambling1;
                AnalyticsManager.LogError(AnalyticsTypes.ErrorSeverity.Error, "GamblingTierData.Tier from tierIndex: " + tierIndex);
                break;
        }
        AnalyticsManager.LogTokenModification(AnalyticsTypes.FlowType.Sink, AnalyticsTypes.ModificationContext.GamblingReward, resourceItemId, GetGamblingCost(tierIndex));
    }

    public class GamblingReward
    {
        public Tier tier;
        public RewardType type;
        public TemporaryBoostData boost;
        public BigInteger value;
        public int quality;
    }

    /// <summary>
    /// A tier is busy exactly while its currentRewards slot is non-null.
    /// </summary>
    public bool IsGamblingInProgress(int tierIndex)
    {
        return currentRewards[tierIndex] != null;
    }

    private string GetRewardDisplayName(GamblingReward reward)
    {
        // Used for NONE rewards. The "\n" in the other names splits the amount and the label onto
        // two lines.
        string displayName = "BAD LUCK!";

        if (reward.type == RewardType.COIN)
        {
            displayName = GetCoinRewardValue(reward.value).ToStringFormatted() + "\nMONEY";
        }
        else if (reward.type == RewardType.BOOST)
        {
            displayName = reward.boost.GetDisplayName().ToUpperInvariant() + "\nBONUS";
        }
        return displayName;
    }

    private void ConsumeGamblingReward(GamblingReward reward)
    {
        switch (reward.type)
        {
            case RewardType.BOOST:
                if (reward.boost != null)
                {
                    // The boost is placed at the reel's position, which is looked up by casting
                    // the reward's tier to an index.
                    TemporaryBoostController.AddTemporaryBoost(reward.boost, gamblingRoomUI.GetGamblingReelPosition((int)reward.tier));
                }
                else
                {
                    Debug.LogError("TemporaryBoost does not exist in GamblingReward with type BOOST. Tier: " + reward.tier + ", quality: " + reward.quality);
                }
                break;
            case RewardType.COIN:
                // Coins are added over time by the coroutine, not at once.
                StartCoroutine(CollectCoinRewardAnimated(GetCoinRewardValue(reward.value)));
                break;
            case RewardType.NONE:
                break;
            default:
                Debug.LogError("Not handled GamblingData.RewardType");
                break;
        }
    }

    /// <summary>
    /// Pays a coin amount in seven parts, 0.5 s apart: four fifths, then two tenths, then whatever
    /// is left. For 100 that is 20, 20, 20, 20, 10, 10, then 0. For 7 it is 1, 1, 1, 1, 0, 0, then
    /// 3. Integer division leaves a remainder, and the last step pays it, so the parts add up to
    /// the input.
    /// </summary>
    public IEnumerator CollectCoinRewardAnimated(BigInteger reward)
    {
        float rewardPartWaitTime = 0.5f;
        BigInteger rewardBase5 = reward / 5;
        BigInteger rewardBase10 = reward / 10;

        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(rewardPartWaitTime);
            if (rewardBase5 <= reward)
            {
                CurrencyController.ModifyCoin(rewardBase5);
                reward -= rewardBase5;
            }
        }
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(rewardPartWaitTime);
            if (rewardBase10 <= reward)
            {
                CurrencyController.ModifyCoin(rewardBase10);
                reward -= rewardBase10;
            }
        }

        yield return new WaitForSeconds(rewardPartWaitTime);
        CurrencyController.ModifyCoin(reward);
    }

    /// <summary>
    /// Multiplies the all-room average base coin amount by the table modifier, then adds the
    /// prestige boost computed on that product. For example, average 50 × modifier 4 = 200, plus
    /// whatever boost PrestigeRoomController returns for 200.
    /// </summary>
    private BigInteger GetCoinRewardValue(BigInteger valueModifier)
    {
        BigInteger coinRewardValue = RoomController.GetFixCoinBaseAllRoomAverage();
        coinRewardValue *= valueModifier;
        coinRewardValue += PrestigeRoomController.GetBoostValue(coinRewardValue);
        return coinRewardValue;
    }

    private GamblingReward GetRandomGamblingReward(int tierIndex)
    {
        List<GamblingTierData> tierDatas = GameData.instance.gamblingTierDatas[tierIndex];

        // The roll gives an integer from 1 to 179, because the int overload excludes the maximum.
        // The character chance boost then shifts it upward, toward later table entries.
        int randomRewardIndex = Random.Range(1, GAMBLING_TIER_DATA_RANDOM_RANGE_MAX);

        var chanceBoost = CharacterBoostController.GetGamblingChanceBoost();
        randomRewardIndex += chanceBoost;

        if (!TutorialController.IsTutorialCompleted())
        {
            // Until the tutorial is completed, the roll and the boost are ignored and the fixed
            // entry TUTORIAL_REWARD_INDEX is used.
            randomRewardIndex = TUTORIAL_REWARD_INDEX;
        }

        GamblingTierData tierData = tierDatas[randomRewardIndex];

        return new GamblingReward()
        {
            boost = tierData.temporaryBoost,
            tier = (Tier)tierIndex,
            type = tierData.rewardType,
            value = tierData.rewardValue,
            quality = tierData.quality
        };
    }

    /// <summary>
    /// For each Tier value, finds the highest-index COIN entry at or below 179 + chance boost and
    /// converts it to coins. The enum's integer values are used directly as indices into
    /// gamblingTierDatas and the result array. If a tier has no COIN entry in that range, its slot
    /// is never assigned.
    /// </summary>
    public BigInteger[] GetGamblingJackpotRewards()
    {
        var tierArray = System.Enum.GetValues(typeof(Tier));

        BigInteger[] gamblingJackpotRewards = new BigInteger[tierArray.Length];

        var chanceBoost = CharacterBoostController.GetGamblingChanceBoost();
        int gamblingJackpotIndex = (GAMBLING_TIER_DATA_RANDOM_RANGE_MAX - 1) + chanceBoost;
        // Start with GAMBLING_TIER_DATA_RANDOM_RANGE_MAX (last reward index) - 1 (GAMBLING_TIER_DATA_RANDOM_RANGE_MAX is defined as length)
        // Move to the right location of the reward, considering the boost bonus

        foreach (int tier in tierArray)
        {
            List<GamblingTierData> tierDatas = GameData.instance.gamblingTierDatas[tier];

            // Find the last COIN, jackpot tier
            // Start with GAMBLING_TIER_DATA_RANDOM_RANGE_MAX (last reward index) - 1 (GAMBLING_TIER_DATA_RANDOM_RANGE_MAX is defined as length)
            // Move to the right location of the reward, considering the boost bonus
            for (int rewardIndex = gamblingJackpotIndex; rewardIndex >= 0; rewardIndex--)
            {
                GamblingTierData tierData = tierDatas[rewardIndex];

                if (tierData.rewardType == RewardType.COIN)
                {
                    gamblingJackpotRewards[tier] = GetCoinRewardValue(tierData.rewardValue);
                    break;
                }
            }
        }

        return gamblingJackpotRewards;
    }

    private bool CanAffordGambling(int tierIndex)
    {
        // The cost is passed as a negative delta, so the check is whether spending it is possible.
        return CurrencyController.IsTokenDeltaAvailable(-GetGamblingCost(tierIndex));
    }

    private int GetGamblingCost(int tierIndex)
    {
        return TIER_COSTS[tierIndex];
    }

    private void UpdateUITokenPile(int tokenValue)
    {
        gamblingRoomUI.UpdateTokenPile(tokenValue);
    }

    /// <summary>
    /// Refreshes the luck display whenever any character is upgraded, since the chance boost may
    /// have changed.
    /// </summary>
    private void OnCharacterUpgraded(CharacterState character)
    {
        UpdateAllLuckBonus();
    }

    private void UpdateAllLuckBonus()
    {
        gamblingRoomUI.UpdateAllLuckBonus(CharacterBoostController.GetGamblingChanceBoostPercent());
    }
}
