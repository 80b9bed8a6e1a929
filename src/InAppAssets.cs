using Soomla;
using Soomla.Store;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Store catalogue handed to SoomlaStore.Initialize: one token currency, nine token packs and the
/// lifetime no-ads item.
/// </summary>
public class InAppAssets : IStoreAssets {
    
    /// <summary>
    /// The item ids below are Soomla item ids; the TOKEN_PACK_*_PRODUCT_ID values are the store
    /// product ids, and both must stay stable because they identify already purchased items.
    /// </summary>
    public const string TOKEN_CURRENCY_ITEM_ID = "currency_token";
    public const string pack0ItemID = "special_offer_tokens_100";
    public const string pack1ItemID = "tokens_50";
    public const string pack2ItemID = "tokens_170";
    public const string pack3ItemID = "tokens_350";
    public const String pack4ItemID = "tokens_800";
    public const string pack5ItemID = "discount_tokens_50";
    public const string pack6ItemID = "discount_tokens_170";
    public const string pack7ItemID = "discount_tokens_350";
    public const string pack8ItemID = "discount_tokens_800";

    public const int pack0TokenAmount = 100;
    /// <summary>
    /// Tokens granted when the special offer purchase is cancelled.
    /// </summary>
    public const int pack0CancelTokenAmount = 10;    
    public const int pack1TokenAmount = 50;
    public const int pack2TokenAmount = 170;
    public const int pack3TokenAmount = 350;
    public const int pack4TokenAmount = 800;

    /// <summary>
    /// noAdsLifetimeItemId is the balance key checked by the purchase handler;
    /// NO_ADS_LIFETIME_PRODUCT_ID is the store product.
    /// </summary>
    public const string noAdsLifetimeItemId = "no_ads_item_id";
    public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";

    /* Virtual Currencies */
    public static VirtualCurrency TOKEN_CURRENCY = new VirtualCurrency(
        "Tokens",                            // name
        "Tokens",                            // description
        TOKEN_CURRENCY_ITEM_ID               // item id
        );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_1 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack1ItemID, // item id
        pack1TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_1_PRODUCT_ID, 0)
    );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_2 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack2ItemID, // itemId
        pack2TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_2_PRODUCT_ID, 0)
    );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_3 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack3ItemID, // item id
        pack3TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_3_PRODUCT_ID, 0)
    );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_4 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack4ItemID, // item id
        pack4TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_4_PRODUCT_ID, 0)
    );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_0 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack0ItemID, // item id
        pack0TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket("pack_0", 0)
    );

    /// <summary>
    /// The discount packs 5 to 8 reuse the token amounts of packs 1 to 4 and differ only in their
    /// store products.
    /// </summary>
    public static VirtualCurrencyPack TOKEN_PACK_5 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack5ItemID, // item id
        pack1TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_5_PRODUCT_ID, 0)
    );

    public static VirtualCurrencyPack TOKEN_PACK_6 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack6ItemID, // itemId
        pack2TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_6_PRODUCT_ID, 0)
    );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_7 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack7ItemID, // item id
        pack3TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_7_PRODUCT_ID, 0)
    );

    //pack virtual currency
    public static VirtualCurrencyPack TOKEN_PACK_8 = new VirtualCurrencyPack(
        "", // name
        "", // description
        pack8ItemID, // item id
        pack4TokenAmount,                    // number of currencies in the pack
        TOKEN_CURRENCY_ITEM_ID,  // the currency associated with this pack
        new PurchaseWithMarket(TOKEN_PACK_8_PRODUCT_ID, 0)
    );
    /* Virtual Goods */
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
        "No Ads",                                                        // name
        "No More Ads!",                                                  // description
        noAdsLifetimeItemId,                                // item id
        new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 0.99)         // the way this virtual good is purchased
        );

    /* Virtual Categories */
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
        "General", new List<string> { TOKEN_CURRENCY_ITEM_ID }
    );

    /// <summary>
    /// Soomla uses this version to notice catalogue changes; raise it when the assets change.
    /// </summary>
    public int GetVersion() {
        return 0;
    }

    private const string TOKEN_PACK_1_PRODUCT_ID = "pack_1";

    private const string TOKEN_PACK_2_PRODUCT_ID = "pack_2";

    private const string TOKEN_PACK_3_PRODUCT_ID = "pack_3";

    private const string TOKEN_PACK_4_PRODUCT_ID = "pack_4";

    /// <summary>
    /// The discount packs map to products pack_9 to pack_12, not pack_5 onward.
    /// </summary>
    private const string TOKEN_PACK_5_PRODUCT_ID = "pack_9";

    private const string TOKEN_PACK_6_PRODUCT_ID = "pack_10";

    private const string TOKEN_PACK_7_PRODUCT_ID = "pack_11";

    private const string TOKEN_PACK_8_PRODUCT_ID = "pack_12";

    /// <summary>
    /// TOKEN_PACK_0 passes the literal "pack_0" instead of this constant, so the two must be
    /// changed together.
    /// </summary>
    private const string TOKEN_PACK_SPECIAL_OFFER_PRODUCT_ID = "pack_0";

    /** IStoreAssets Functions **/

    /**
	* see parent.
	*/
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{TOKEN_CURRENCY};
    }

    /**
         * see parent.
         */
    public VirtualGood[] GetGoods() {
        return new VirtualGood[] { NO_ADS_LTVG };
    }

    /**
         * see parent.
         */
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        // Every pack must be listed here or the store does not know about it.
        return new VirtualCurrencyPack[]{
            TOKEN_PACK_1,
            TOKEN_PACK_2,
            TOKEN_PACK_3,
            TOKEN_PACK_4,
            TOKEN_PACK_5,
            TOKEN_PACK_6,
            TOKEN_PACK_7,
            TOKEN_PACK_8,
            TOKEN_PACK_0
        };
    }

    /**
     * see parent.
     */
    public VirtualCategory[] GetCategories() {
        return new VirtualCategory[] { GENERAL_CATEGORY };
    }
}
