/*
 * Completes when the player holds more than half of the prestige room's upgrade cost, checked on
 * every coin change. With a cost of 1000, 501 coins completes it and 500 does not. Skipping grants
 * half the cost in coins.
 */
using UnityEngine;


public class T00100_BasicRoomMechanicsTutorialStep : TutorialStepBase
{
    public GameObject t00100_BasicRoomMechanics;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00100_BasicRoomMechanics;
    }

    protected override void Init()
    {
        CurrencyController.onCoinModified += OnCoinModified;

        t00100_BasicRoomMechanics.SetActive(true);
    }

    private void OnCoinModified()
    {
        BigInteger prestigeUpgradeCost = PrestigeRoomController.UpgradeCost;
        if (prestigeUpgradeCost / 2 < GameState.instance.currencyState.coin)
        {
            OnLogicallyCompleted();
            OnCompleted();
        }
    }

    protected override void OnSkip()
    {
        CurrencyController.ModifyCoin(PrestigeRoomController.UpgradeCost / 2);
    }

    protected override void Cleanup()
    {
        CurrencyController.onCoinModified -= OnCoinModified;
    }
}
