// Stand-in for the Soomla store plug-in (billing), its catalogue types: the game's IStoreAssets lists virtual
// currencies, currency packs and goods, each holding its ids and its market product and price.
using System;
using System.Collections.Generic;

namespace Soomla
{
	public static class SoomlaUtils
	{
		/// <summary>
		/// Prints every debug message, unlike the plug-in, which logs debug messages only when its
		/// debug-messages setting is on.
		/// </summary>
		public static void LogDebug(string tag, string message) => Console.WriteLine("[Soomla] " + tag + ": " + message);
		public static void LogError(string tag, string message) => Console.WriteLine("[Soomla] error " + tag + ": " + message);
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		/// <summary>The store's localized price; empty until a store reports one (none does here).</summary>
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good bought once: its balance is 0 or 1.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>
	/// Takes no equipping model, which the plug-in's EquippableVG constructor also asks for.
	/// </summary>
	public abstract class EquippableVG : LifetimeVG
	{
		protected EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>
	/// Takes no good, next or previous upgrade ids, which the plug-in's UpgradeVG constructor also
	/// asks for.
	/// </summary>
	public abstract class UpgradeVG : VirtualGood
	{
		protected UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string value)
			: base("Virtual item was not found when searching with " + lookupBy + "=" + value) { }
	}
}
