/*
 * Spawns a sticky mailman token delivery with a hint and completes when a delivery is collected.
 * Skipping grants 3 tokens through ModifyToken instead.
 */
using UnityEngine;


public class T00600_TokenDeliveryTutorialStep : TutorialStepBase
{
    public GameObject t00600_TokenDelivery;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00600_TokenDelivery;
    }

    protected override void Init()
    {
        // Any token delivery collected ends the step, not only the one spawned here.
        TokenDeliveryController.onTokenDeliveryCollected += OnTokenDeliveryCollected;

        t00600_TokenDelivery.SetActive(true);
        TokenDeliveryController.SpawnStickyDelivery(TokenDeliveryData.DeliveryType.MAILMAN);
    }

    private void OnTokenDeliveryCollected()
    {
        OnLogicallyCompleted();
        OnCompleted();
    }

    protected override void OnSkip()
    {
        CurrencyController.ModifyToken(3, false);
    }

    protected override void Cleanup()
    {
        TokenDeliveryController.onTokenDeliveryCollected -= OnTokenDeliveryCollected;
    }
}
