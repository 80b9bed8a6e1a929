/*
 * Unity component that connects the Soomla store to the game. Start subscribes handlers to
 * StoreEvents before initializing the store with InAppAssets, so the initialization event is
 * already being listened for. The handlers keep the static no_Ads flag in step with purchases and
 * the inventory, log market purchases and token gains to analytics, and credit tokens through
 * CurrencyController. Many of them start InAppUI's FadeToPurchase coroutine with target 0 once a
 * store operation ends.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Soomla;
using Soomla.Store;

public class InAppPurchaseEventHandler : MonoBehaviour {
    /// <summary>
    /// Static, so other code can read it without the instance. Start resets it to false; it becomes
    /// true on a market purchase of the no-ads item or when the inventory shows a balance of
    /// exactly 1 for that item.
    /// </summary>
    public static bool no_Ads;
    public GameObject button;

    [HideInInspector]
    [Tooltip("Remote Economy Management - Synchronizes your game's economy model between the client and server - enables you to remotely manage your economy.")]
    public bool modelSync = true;

    [HideInInspector]
    [Tooltip("Synchronizes the users' balances data with the server and across his other devices.")]
    public bool stateSync = true;

    private static InAppPurchaseEventHandler _instance;
    /// <summary>
    /// Found lazily with FindObjectOfType and cached; if no such component is in the scene it stays
    /// null and is searched for again on the next read.
    /// </summary>
    public static InAppPurchaseEventHandler instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<InAppPurchaseEventHandler>();
            }

            return _instance;
        }
    }
    void Start() {

        // Reset before any store event can fire; the real value comes from
        // onSoomlaStoreInitialized or a later purchase or restore.
        no_Ads = false;

        // Listen to market (AppStore and GooglePlay) purchases
        StoreEvents.OnMarketPurchase += onMarketPurchase;

        // Listen to market refunds
        StoreEvents.OnMarketRefund += onMarketRefund;

        // Listen to Purchase (Pack/Non-Consumable)
        StoreEvents.OnItemPurchased += onItemPurchased;

        // Listen to EquippableVG events
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;

        // Listen to BPv3 events
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;

        // Listen to goods events
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;

        // Listen to MarketCancelled event
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;

        // Listen to RestoreTransactions events
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

        // Listen to Initialize event
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;

        // Listen to UnexpectedStoreErrorEvent
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;

        // Listen to BillingService events
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;

        // Must follow the subscriptions above so that events raised during initialization reach
        // these handlers.
        SoomlaStore.Initialize(new InAppAssets());
    }

    public void onUnexpectedStoreError(int errorCode)
    {
        SoomlaUtils.LogError("InAppPurchaseEventHandle", "error with code: " + errorCode);

        // The coroutine runs on this component, so it stops if this object is deactivated or
        // destroyed.
        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));
    }

	// Market purchase completed
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        if (pvi.ItemId == InAppAssets.noAdsLifetimeItemId)
        {
            no_Ads = true;
        }

        // The casts expect a market purchase type. Convert.ToInt32 rounds the price to a whole
        // number, so 0.99 is logged as 1.
        int priceInAppCurrency = Convert.ToInt32(((PurchaseWithMarket)pvi.PurchaseType).MarketItem.Price);
        string currencyCode = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.MarketCurrencyCode;
        if(string.IsNullOrEmpty(currencyCode))
        {
            // A missing currency code is logged as the literal EMPTY rather than left blank.
            currencyCode = "EMPTY";
        }
        string signature = "";
        string receipt = "";
        // Signature and original JSON receipt are optional extras; absent keys leave them as empty
        // strings.
        if(extra.ContainsKey("signature"))
        {
            signature = extra["signature"];
        }
        if(extra.ContainsKey("originalJson"))
        {
            receipt = extra["originalJson"];
        }
        // Item type and cart type are fixed labels, and the product id comes from the market item,
        // not from pvi.ItemId.
        AnalyticsManager.LogPurchase(currencyCode, priceInAppCurrency, "ItemType", ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.ProductId, "CartType", receipt, signature);

        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));
    }

// Market purchase refund
    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
    }

// Item purchased
    public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));

    }

// Good equipped
    public void onGoodEquipped(EquippableVG good) {
    }

// Good unequipped
    public void onGoodUnequipped(EquippableVG good) {
    }

// Good upgrade (ex: Sword I -> Sword II)
    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
    }

// Billing supported - true
    public void onBillingSupported() {
        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));

    }

// Billing supported - false
    public void onBillingNotSupported() {
        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));

    }

// Market purchase started
    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
    }

// Purchase started
    public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
    }

// Market purchase cancelled
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {

        //if the special offer is cancelled give a few tokens
        if(pvi.ItemId == InAppAssets.pack0ItemID)
        {
            // Cancelling the special offer pack still credits pack0CancelTokenAmount tokens, shown
            // at the HouseCenter object, which must exist in the scene for Find to return it.
            CurrencyController.OnTokenCollectedAt(InAppAssets.pack0CancelTokenAmount, GameObject.Find("HouseCenter").transform.position , true);
        }

        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));

    }

// Currency balance changed
    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
        // Every currency balance change is credited as collected tokens at the GamblingRoomGFX
        // object and logged as an in-app purchase source, with amountAdded as the amount.
        CurrencyController.OnTokenCollectedAt(amountAdded, GameObject.Find("GamblingRoomGFX").transform.position, true);
        AnalyticsManager.LogTokenModification(AnalyticsTypes.FlowType.Source, AnalyticsTypes.ModificationContext.Purchase, AnalyticsTypes.ResourceItemID.InApp, amountAdded);

        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));

    }

// Good balance changed
    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));
    }
// Restore transactions started.
    public void onRestoreTransactionsStarted() {

    }

// Restore transactions finished.
    public void onRestoreTransactionsFinished(bool success) {
        if(success)
        {
            // Only a balance of exactly 1 counts as owning no-ads; 0 or any other balance gives
            // false. A failed restore leaves no_Ads unchanged.
            no_Ads = StoreInventory.GetItemBalance(InAppAssets.noAdsLifetimeItemId) == 1 ? true:false;
        }
        else
        {
        }
        StartCoroutine(InAppUI.instance.FadeToPurchase(0, InAppUI.instance.fadeSpeed));

    }

    public void onSoomlaStoreInitialized() {
        // Runs only when at least one currency is registered. The first currency's balance is only
        // logged, while the no-ads flag is read from the inventory. A missing item is caught and
        // logged, leaving no_Ads as Start set it.
        if (StoreInfo.Currencies.Count > 0) {
            try {
                SoomlaUtils.LogDebug("SOOMLA InAppPurchaseEventHandle", "Currency balance:" + StoreInventory.GetItemBalance(StoreInfo.Currencies[0].ItemId));
                no_Ads = StoreInventory.GetItemBalance(InAppAssets.noAdsLifetimeItemId) == 1 ? true:false;
            } catch (VirtualItemNotFoundException e) {
                SoomlaUtils.LogError("SOOMLA InAppPurchaseEventHandle", e.Message);
            }
        }
    }

    public void onIabServiceStarted() {
    }

    public void onIabServiceStopped() {
    }

// Game Services - active
    public void onGrowSyncInitialized() {
    }

// Game Services - model sync complete
    public void onModelSyncFinished(IList<string> modules) {
    }

// Game Services - state sync complete
    public void onStateSyncFinished(IList<string> changedComponents, IList<string> failedComponents) {
    }
}
