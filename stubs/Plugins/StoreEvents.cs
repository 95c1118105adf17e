// Stand-in for the Soomla Store SDK's StoreEvents: static delegate fields the game adds handlers to.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>
	/// Nothing here raises these events, each an empty delegate; in Soomla, callbacks from the
	/// native store fire them.
	/// </summary>
	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<string> OnMarketItemsRefreshFailed = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
	}
}
