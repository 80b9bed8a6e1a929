/*
 * Bridges the Soomla store and the in-app UI. It writes localized prices into the UI, starts
 * purchases and inventory restores through Soomla, grants tokens directly, and opens the
 * special-offer panel.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class InAppController : MonoBehaviour
{
    // Singleton
    private static InAppController _instance;
    public static InAppController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InAppController>();
            }
            return _instance;
        }
    }

    public void UpdateOfferTexts(bool discount = false)
    {
        // Sets a price label for every currency pack, then separately for the item with product id
        // "no_ads", all with the same discount flag.
        List<VirtualCurrencyPack> allCurrencyPacks = StoreInfo.CurrencyPacks;

        foreach (VirtualCurrencyPack pVI in allCurrencyPacks)
        {
            InAppUI.instance.SetPriceText(pVI.ItemId, GetPriceByItemID(pVI), discount);
        }
        // Render no ads
        PurchasableVirtualItem noAds = StoreInfo.GetPurchasableItemWithProductId("no_ads");
        InAppUI.instance.SetPriceText(noAds.ItemId, GetPriceByItemID(noAds), discount);
    }

    /// <summary>
    /// Both this and GiveSomeChipsForFree add tokens through ModifyToken with the flag false,
    /// unlike the gambling charge, which passes true.
    /// </summary>
    public void Token_ModifyMock(int tokenAmount)
    {
        CurrencyController.ModifyToken(tokenAmount, false);
    }

    public void BuySomething(string itemId)
    {
        StoreInventory.BuyItem(itemId);
    }

    public void GiveSomeChipsForFree(int amount)
    {
        CurrencyController.ModifyToken(amount, false);
    }

    public void CollectSpecialOffer()
    {
        InAppUI.instance.SetOfferButtons(true);
        InAppUI.instance.ShowSpecialOfferInAppPanel(true);

        AnalyticsManager.LogSpecialOfferMenuOpened();
    }

    public void RestorePreviouslyPurchases()
    {
        SoomlaStore.RefreshInventory();
    }

    /// <summary>
    /// Assumes the item's purchase type is PurchaseWithMarket. It prefers the store's localized
    /// price-and-currency string and, when that is empty, falls back to the numeric price formatted
    /// with two decimals, such as 4.99.
    /// </summary>
    private string GetPriceByItemID(PurchasableVirtualItem pVi)
    {
        var marketPrice = ((PurchaseWithMarket)pVi.PurchaseType).MarketItem.MarketPriceAndCurrency;
        if (string.IsNullOrEmpty(marketPrice))
        {
            marketPrice = ((PurchaseWithMarket)pVi.PurchaseType).MarketItem.Price.ToString("0.00");
        }
        return marketPrice;
    }
}
