/*
 * Walks the player through buying a prestige upgrade. Five hint objects mark the stages, and the
 * active one is the current stage: gather coins, switch to the prestige view, buy, switch back
 * after a cutscene, then touch the sink. Each handler advances only when its own hint is active,
 * so events meant for other stages do nothing. Logical completion comes at the purchase. The step
 * ends one second after the player is back in the room view.
 */
using System.Collections;
using UnityEngine;


public class T00300_PrestigeLevelUpTutorialStep : TutorialStepBase
{
    public GameObject t00300_PrestigeLevelUp_0_GatherMoney;
    public GameObject t00300_PrestigeLevelUp_1_SwitchTo;
    public GameObject t00300_PrestigeLevelUp_2_Buy;
    public GameObject t00300_PrestigeLevelUp_3_SwitchBack;
    public GameObject t00300_PrestigeLevelUp_4_TouchSink;

    private bool isWaitingForCutsceneToEnd;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00300_PrestigeLevelUp;
    }

    protected override void Init()
    {
        CurrencyController.onCoinModified += OnCoinModified;
        GameController.onGameViewChanged += OnGameViewChanged;
        PrestigeRoomController.onPrestigeRoomUpgraded += OnPrestigeRoomUpgraded;
        CutsceneController.onCutsceneStopped += OnCutsceneStopped;

        ShowFirstSubStep();
    }

    private void ShowFirstSubStep()
    {
        // The gather stage is used only when coins are short of the cost. A cost of 500 with 500
        // coins goes straight to the switch hint.
        if (CurrencyController.GetCoin() < PrestigeRoomController.UpgradeCost)
        {
            t00300_PrestigeLevelUp_0_GatherMoney.SetActive(true);
        }
        else
        {
            t00300_PrestigeLevelUp_1_SwitchTo.SetActive(true);
        }
    }

    private void OnCoinModified()
    {
        // Coins equal to the cost advance, as in ShowFirstSubStep.
        if (t00300_PrestigeLevelUp_0_GatherMoney.activeSelf
            && PrestigeRoomController.UpgradeCost <= CurrencyController.GetCoin())
        {
            t00300_PrestigeLevelUp_0_GatherMoney.SetActive(false);
            t00300_PrestigeLevelUp_1_SwitchTo.SetActive(true);
        }
    }

    private void OnGameViewChanged()
    {
        if (GameController.gameViewType == GameViewType.PRESTIGE)
        {
            if (t00300_PrestigeLevelUp_1_SwitchTo.activeSelf)
            {
                t00300_PrestigeLevelUp_1_SwitchTo.SetActive(false);
                t00300_PrestigeLevelUp_2_Buy.SetActive(true);
            }
        }
        else if (GameController.gameViewType == GameViewType.ROOM)
        {
            if (t00300_PrestigeLevelUp_3_SwitchBack.activeSelf)
            {
                t00300_PrestigeLevelUp_4_TouchSink.SetActive(true);
                t00300_PrestigeLevelUp_3_SwitchBack.SetActive(false);
                StartCoroutine(CompleteDelayed());
            }
        }
    }

    private IEnumerator CompleteDelayed()
    {
        yield return new WaitForSeconds(1f);
        OnCompleted();
    }

    private void OnPrestigeRoomUpgraded()
    {
        if (t00300_PrestigeLevelUp_2_Buy.activeSelf)
        {
            OnLogicallyCompleted();
            t00300_PrestigeLevelUp_2_Buy.SetActive(false);
            // The switch-back hint waits until a cutscene stops instead of appearing at once.
            isWaitingForCutsceneToEnd = true;
        }
    }

    private void OnCutsceneStopped()
    {
        if (isWaitingForCutsceneToEnd)
        {
            t00300_PrestigeLevelUp_3_SwitchBack.SetActive(true);
        }
    }

    /// <summary>
    /// Skipping does nothing extra. TutorialStepBase.Skip still reports logical and full
    /// completion.
    /// </summary>
    protected override void OnSkip()
    {
    }

    protected override void Cleanup()
    {
        CurrencyController.onCoinModified -= OnCoinModified;
        GameController.onGameViewChanged -= OnGameViewChanged;
        PrestigeRoomController.onPrestigeRoomUpgraded -= OnPrestigeRoomUpgraded;
        CutsceneController.onCutsceneStopped -= OnCutsceneStopped;
    }
}
