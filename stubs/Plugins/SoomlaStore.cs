// Stand-in for the Soomla store plug-in (billing), the store itself: the catalogue comes from the game's
// IStoreAssets; every market purchase answers unpaid (cancelled), so balances stay 0; restoring restores nothing.
// Only a test may complete a purchase, through StoreTestHooks.CompletePurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static event Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static event Action<EquippableVG> OnGoodEquipped = delegate { };
		public static event Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static event Action OnBillingSupported = delegate { };
		public static event Action OnBillingNotSupported = delegate { };
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static event Action OnRestoreTransactionsStarted = delegate { };
		public static event Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static event Action OnSoomlaStoreInitialized = delegate { };
		public static event Action<int> OnUnexpectedStoreError = delegate { };
		public static event Action OnIabServiceStarted = delegate { };
		public static event Action OnIabServiceStopped = delegate { };

		internal static void SoomlaStoreInitialized() => OnSoomlaStoreInitialized();
		internal static void MarketPurchaseStarted(PurchasableVirtualItem item) => OnMarketPurchaseStarted(item);
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item) => OnMarketPurchaseCancelled(item);
		internal static void MarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra) => OnMarketPurchase(item, payload, extra);
		internal static void ItemPurchased(PurchasableVirtualItem item, string payload) => OnItemPurchased(item, payload);
		internal static void CurrencyBalanceChanged(VirtualCurrency currency, int balance, int added) => OnCurrencyBalanceChanged(currency, balance, added);
		internal static void GoodBalanceChanged(VirtualGood good, int balance, int added) => OnGoodBalanceChanged(good, balance, added);
		internal static void RestoreTransactionsStarted() => OnRestoreTransactionsStarted();
		internal static void RestoreTransactionsFinished(bool success) => OnRestoreTransactionsFinished(success);
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets assets)
		{
			StoreInfo.SetAssets(assets);
			StoreEvents.SoomlaStoreInitialized();
		}

		/// <summary>Restores the market's purchases: there are none to restore.</summary>
		public static void RefreshInventory()
		{
			Console.WriteLine("[Soomla] restore purchases: none to restore");
			StoreEvents.RestoreTransactionsStarted();
			StoreEvents.RestoreTransactionsFinished(true);
		}
	}

	/// <summary>The catalogue recorded by SoomlaStore.Initialize.</summary>
	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
		static List<VirtualGood> goods = new List<VirtualGood>();

		/// <summary>
		/// Records only currencies, packs and goods; the assets' version and categories are never
		/// read, whereas the plug-in's StoreInfo also keeps the categories.
		/// </summary>
		internal static void SetAssets(IStoreAssets assets)
		{
			Currencies = assets.GetCurrencies().ToList();
			CurrencyPacks = assets.GetCurrencyPacks().ToList();
			goods = assets.GetGoods().ToList();
		}

		static IEnumerable<PurchasableVirtualItem> Purchasables => CurrencyPacks.Cast<PurchasableVirtualItem>().Concat(goods);

		internal static VirtualItem GetItemByItemId(string itemId)
		{
			return Currencies.Cast<VirtualItem>().Concat(Purchasables).FirstOrDefault(i => i.ItemId == itemId)
				?? throw new VirtualItemNotFoundException("itemId", itemId);
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			return Purchasables.FirstOrDefault(i => i.PurchaseType is PurchaseWithMarket m && m.MarketItem.ProductId == productId)
				?? throw new VirtualItemNotFoundException("productId", productId);
		}
	}

	public static class StoreInventory
	{
		/// <summary>
		/// Balances live only in memory for this process, each starting at 0, whereas the plug-in
		/// keeps them in its own device storage and they survive a restart.
		/// </summary>
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>Starts a market purchase, which the market answers unpaid: cancelled.</summary>
		public static void BuyItem(string itemId)
		{
			if (!(StoreInfo.GetItemByItemId(itemId) is PurchasableVirtualItem item))
				throw new VirtualItemNotFoundException("itemId", itemId);
			Console.WriteLine("[Soomla] purchase " + itemId + ": cancelled (unpaid)");
			StoreEvents.MarketPurchaseStarted(item);
			StoreEvents.MarketPurchaseCancelled(item);
		}

		public static int GetItemBalance(string itemId)
		{
			StoreInfo.GetItemByItemId(itemId);
			return balances.TryGetValue(itemId, out int balance) ? balance : 0;
		}

		internal static int Give(string itemId, int amount)
		{
			int balance = GetItemBalance(itemId) + amount;
			balances[itemId] = balance;
			return balance;
		}
	}

	/// <summary>
	/// For tests only: nothing in the game or the host may call this.
	/// </summary>
	public static class StoreTestHooks
	{
		/// <summary>
		/// Completes a paid market purchase of the item: raises OnMarketPurchase, gives the item (a pack's
		/// currency, or a lifetime good once) with its balance-changed event, then OnItemPurchased.
		/// </summary>
		public static void CompletePurchase(string itemId)
		{
			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			Console.WriteLine("[Soomla] purchase " + itemId + ": paid (test)");
			StoreEvents.MarketPurchase(item, "", new Dictionary<string, string>());
			if (item is VirtualCurrencyPack pack)
			{
				int balance = StoreInventory.Give(pack.CurrencyItemId, pack.CurrencyAmount);
				StoreEvents.CurrencyBalanceChanged((VirtualCurrency)StoreInfo.GetItemByItemId(pack.CurrencyItemId), balance, pack.CurrencyAmount);
			}
			else if (item is VirtualGood good)
			{
				// A lifetime good already owned gets 0 added, so its balance never passes 1; other
				// goods gain 1 per purchase.
				int added = good is LifetimeVG && StoreInventory.GetItemBalance(itemId) > 0 ? 0 : 1;
				StoreEvents.GoodBalanceChanged(good, StoreInventory.Give(itemId, added), added);
			}
			StoreEvents.ItemPurchased(item, "");
		}
	}
}
