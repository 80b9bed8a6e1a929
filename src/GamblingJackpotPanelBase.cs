/*
 * Shows jackpot reward counters on a panel that is visible only in the gambling game view. Start
 * asks the subclass whether this device should run it; if not, the whole object is deactivated and
 * no events are subscribed. Otherwise the counters are filled from GamblingRoomController and
 * refreshed after room, prestige room and character upgrades, and zoom and view-change events
 * toggle the panel. OnDestroy removes every subscription, including ones never made.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GamblingJackpotPanelBase : MonoBehaviour
{
    public GameObject jackpotPanel;
    public Text[] jackpotCounters;

    void Start()
    {
        if (ShouldBeActive())
        {
            Init();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected void Init()
    {
        InitUIUpdateConditions();

        // Static events are subscribed here and unsubscribed in OnDestroy.
        ZoomButton.onTransitionedToZoomCamera += OnTransitionedToZoomCamera;
        ZoomButton.onZoomedOut += ActivateIfGamblingView;
        GameController.onGameViewChanged += ActivateIfGamblingView;

        // Sets the starting visibility now instead of waiting for the next view or zoom event.
        ActivateIfGamblingView();
    }

    private void InitUIUpdateConditions()
    {
        RoomController.onRoomUpgraded += UpdateJackpotValues;

        PrestigeRoomController.onPrestigeRoomUpgraded += UpdateJackpotValues;

        // Wrapped because the event passes an argument this method ignores.
        CharacterBoostController.onCharacterUpgrade += OnCharacterUpgrade;

        //Init text values
        UpdateJackpotValues();
    }

    private void OnCharacterUpgrade(CharacterState cs)
    {
        UpdateJackpotValues();
    }

    void OnDestroy()
    {
        ZoomButton.onTransitionedToZoomCamera -= OnTransitionedToZoomCamera;
        ZoomButton.onZoomedOut -= ActivateIfGamblingView;
        GameController.onGameViewChanged -= ActivateIfGamblingView;
        RoomController.onRoomUpgraded -= UpdateJackpotValues;
        PrestigeRoomController.onPrestigeRoomUpgraded -= UpdateJackpotValues;
        CharacterBoostController.onCharacterUpgrade -= OnCharacterUpgrade;
    }

    private void ActivateIfGamblingView()
    {
        jackpotPanel.SetActive(GameController.gameViewType == GameViewType.GAMBLING);
    }

    private void UpdateJackpotValues()
    {
        var rewards = GamblingRoomController.instance.GetGamblingJackpotRewards();

        // The loop follows the rewards array, so jackpotCounters needs at least that many entries;
        // any extra counters keep their old text.
        for (var i = 0; i < rewards.Length; i++)
        {
            jackpotCounters[i].text = rewards[i].ToStringFormatted();
        }
    }

    protected abstract bool ShouldBeActive();
    protected abstract void OnTransitionedToZoomCamera();
}
