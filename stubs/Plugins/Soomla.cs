// Stand-in for the Soomla Store SDK (namespace Soomla.Store): the local store is real (items from the
// IStoreAssets the game hands in, balances in PlayerPrefs, virtual-item purchases, StoreEvents); the
// billing market (class Market) answers unpaid unless test code sets Market.Paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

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
		public string Name { get; }
		public string Description { get; }
		public string ItemId { get; }
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
		internal int Balance => StoreInventory.GetItemBalance(ItemId);
		internal int SetBalance(int amountAdded) { int b = Balance + amountAdded; PlayerPrefs.SetInt(StoreInventory.BalanceKey + ItemId, b); return b; }
		internal abstract void Change(int amount); // gives (or takes, if negative) and fires the balance event
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
		public int GetBalance() => Balance;
		public void Give(int amount) => Change(amount);
		public void Take(int amount) => Change(-Math.Min(amount, Balance));
		public void Save(bool saveToDB) { } // balances are written to PlayerPrefs on every change
		internal override void Change(int amount) => StoreEvents.OnCurrencyBalanceChanged(this, SetBalance(amount), amount);
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; }
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount { get; }
		public string CurrencyItemId { get; }
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
		internal override void Change(int amount) => StoreInfo.Get(CurrencyItemId).Change(amount * CurrencyAmount);
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
		internal override void Change(int amount) => StoreEvents.OnGoodBalanceChanged(this, SetBalance(amount), amount);
		public JSONObject toJSONObject() => new JSONObject().Add("purchasableItem", PurchaseType.ToJSON());
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodItemIds) { } // the game reads no category
	}

	public abstract class PurchaseType
	{
		internal abstract void Buy(PurchasableVirtualItem item);
		internal abstract JSONObject ToJSON();
	}

	public class MarketItem
	{
		public string ProductId { get; }
		public double MarketPrice { get; }
		public MarketItem(string productId, double marketPrice) { ProductId = productId; MarketPrice = marketPrice; }
		/// <summary>
		/// The stub always puts a dollar sign before the configured price, so 0.99 gives "$0.99";
		/// Soomla takes the localized price text from the store instead.
		/// </summary>
		internal string PriceText => "$" + MarketPrice.ToString("0.00", CultureInfo.InvariantCulture);
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem { get; }
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
		internal override void Buy(PurchasableVirtualItem item) => Market.Buy(item, MarketItem);
		internal override JSONObject ToJSON() => new JSONObject().Add("purchaseType", "market")
			.Add("marketItem", new JSONObject().Add("productId", MarketItem.ProductId).Add("marketPrice", MarketItem.PriceText));
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId { get; }
		public int Amount { get; }
		public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
		internal override void Buy(PurchasableVirtualItem item)
		{
			VirtualItem target = StoreInfo.Get(TargetItemId);
			if (target.Balance < Amount) throw new InsufficientFundsException(item.ItemId);
			target.Change(-Amount);
			item.Change(1);
			StoreEvents.OnItemPurchased(item, "");
		}
		internal override JSONObject ToJSON() => new JSONObject().Add("purchaseType", "virtualItem").Add("pvi_itemId", TargetItemId).Add("pvi_amount", Amount);
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough funds to buy " + itemId) { }
	}

	// The billing stand-in. It answers unpaid: a purchase is cancelled. Only test code may set Paid.
	public static class Market
	{
		public static bool Paid;

		internal static void Buy(PurchasableVirtualItem item, MarketItem marketItem)
		{
			Debug.Log("market purchase: " + marketItem.ProductId + " " + marketItem.PriceText + (Paid ? " paid" : " not paid, cancelled"));
			if (!Paid) { StoreEvents.OnMarketPurchaseCancelled(item); return; }
			item.Change(1);
			StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
			StoreEvents.OnItemPurchased(item, "");
		}
	}

	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets assets)
		{
			StoreInfo.Set(assets);
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
			RestoreTransactions(); // the billing service restores the owned items when the store starts
			return true;
		}

		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			Debug.Log("market restore: nothing to restore");
			// Reports success without contacting any billing service, so no purchase is ever
			// restored; Soomla queries the store for owned items here.
			StoreEvents.OnRestoreTransactionsFinished(true);
		}

		public static void StartIabServiceInBg() { Debug.Log("IAB service started"); StoreEvents.OnIabServiceStarted(); }
		public static void StopIabServiceInBg() { Debug.Log("IAB service stopped"); StoreEvents.OnIabServiceStopped(); }
	}

	public static class StoreInfo
	{
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		public static List<VirtualGood> Goods { get; } = new List<VirtualGood>();

		/// <summary>
		/// An unknown id gives null in this stub, whereas Soomla's StoreInfo.GetItemByItemId throws
		/// VirtualItemNotFoundException.
		/// </summary>
		public static VirtualItem GetItemByItemId(string itemId) => items.TryGetValue(itemId, out VirtualItem item) ? item : null;

		internal static VirtualItem Get(string itemId) => GetItemByItemId(itemId) ?? throw new ArgumentException("Soomla store: no item " + itemId + " (store not initialized?)");

		internal static void Set(IStoreAssets assets)
		{
			items.Clear();
			Goods.Clear();
			foreach (VirtualCurrency c in assets.GetCurrencies()) items[c.ItemId] = c;
			foreach (VirtualCurrencyPack p in assets.GetCurrencyPacks()) items[p.ItemId] = p;
			foreach (VirtualGood g in assets.GetGoods())
				if (items.TryAdd(g.ItemId, g)) Goods.Add(g);
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.Get(itemId) as PurchasableVirtualItem ?? throw new ArgumentException("Soomla store: " + itemId + " is not purchasable");
			item.PurchaseType.Buy(item);
		}

		public static void GiveItem(string itemId, int amount) => StoreInfo.Get(itemId).Change(amount);

		internal const string BalanceKey = "soomla_balance_"; // PlayerPrefs key of an item's balance: this + item id
		public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt(BalanceKey + itemId);
	}
}
