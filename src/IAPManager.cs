/*
 * Connects the game UI to the Soomla store. On Start it subscribes its handlers to store events,
 * initializes the store if needed, looks up the virtual currency and records whether the no-ads
 * item is owned. Player actions (coin packs, characters, moves, ad removal, restore) usually show
 * the indicator panel and call into the store; the store's event callbacks later hide it and show
 * result messages. The coin label shows the stored balance plus a per-session counter. Handlers
 * are added in Start and removed in OnDestroy, so the two lists must stay paired.
 */
using UnityEngine;
using UnityEngine.UI;

using Soomla.Store;
using System.Collections.Generic;


public class IAPManager : Singleton<IAPManager>
{
	protected IAPManager() {}

	/// <summary>
	/// Coins charged for each move purchase, which adds MOVEMENT_PER_FEE_MOVE moves: 5 coins buy 5
	/// moves.
	/// </summary>
	private const int 					FEE_MOVE		= 5;
	private const int 					MOVEMENT_PER_FEE_MOVE = 5;

	public 	Text						txtCoin;
	public	RectTransform 				panelIAP;
	public 	RectTransform 				panelBoughtMove;
	public 	RectTransform 				panelNotEnoughCoins;
	public 	RectTransform 				panelIndicator;
	public 	RectTransform 				panelFailedMove;

	private VirtualCurrency 			currency;
	/// <summary>
	/// Coins gathered in the current session, kept apart from the stored balance and shown only as
	/// a "+n" suffix; ResetCoin sets it back to zero.
	/// </summary>
	private int 						haveCoins = 0;

	public 	bool 						isAdsRemoved;
	public	int 						RATE_COINS	= 10;
	
	private void Start()
	{
		// Subscribing before Initialize means onIAPInitialized can handle the initialization
		// event.
		AddEvents();	
		if (SoomlaStore.Initialized == false)
		{
			SoomlaStore.Initialize(new CCAssets());
		}

		// Looked up here as well as in onIAPInitialized, so currency is set even when the store
		// was already initialized before Start.
		currency = (VirtualCurrency)StoreInfo.GetItemByItemId("currency_cc");
		isAdsRemoved = StoreInventory.GetItemBalance(CCAssets.NO_ADS_LIFETIME_PRODUCT_ID) > 0;
		DisplayCoin();
	}

	private void OnDestroy()
	{
		RemoveEvents();	
	}
	
	private void AddEvents()
	{  
		StoreEvents.OnSoomlaStoreInitialized 	+= onIAPInitialized;
		StoreEvents.OnMarketPurchase 			+= onIAPMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled 	+= onIAPMarketPurchaseCancelled;
		StoreEvents.OnCurrencyBalanceChanged 	+= onIAPCurrencyBalanceChanged;
		StoreEvents.OnItemPurchased 			+= onIAPItemPurchased;
		StoreEvents.OnBillingSupported 			+= onIAPBillingSupported;
		StoreEvents.OnBillingNotSupported 		+= onIAPBillingNotSupported;
		StoreEvents.OnMarketRefund 				+= onIAPMarketRefund;
		StoreEvents.OnMarketItemsRefreshFailed 	+= onIAPMarketItemsRefreshFailed;
		StoreEvents.OnRestoreTransactionsStarted+= onIAPRestoreStarted;
		StoreEvents.OnRestoreTransactionsFinished 	+= onIAPRestoreFinished;
		StoreEvents.OnGoodBalanceChanged 		+= onIAPGoodBalanceChanged;
		StoreEvents.OnUnexpectedStoreError 		+= onIAPUnexpectedStoreError;
		StoreEvents.OnIabServiceStarted 		+= onIabServiceStarted;
		StoreEvents.OnIabServiceStopped 		+= onIabServiceStopped;
	}
	
	/// <summary>
	/// Must mirror AddEvents handler for handler; any handler left on these static events would
	/// still be called after this object is destroyed.
	/// </summary>
	private void RemoveEvents()
	{
		StoreEvents.OnSoomlaStoreInitialized	-= onIAPInitialized;
		StoreEvents.OnMarketPurchase 			-= onIAPMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled 	-= onIAPMarketPurchaseCancelled;
		StoreEvents.OnCurrencyBalanceChanged 	-= onIAPCurrencyBalanceChanged;
		StoreEvents.OnItemPurchased 			-= onIAPItemPurchased;
		StoreEvents.OnBillingSupported 			-= onIAPBillingSupported;
		StoreEvents.OnBillingNotSupported 		-= onIAPBillingNotSupported;
		StoreEvents.OnMarketRefund 				-= onIAPMarketRefund;
		StoreEvents.OnMarketItemsRefreshFailed 	-= onIAPMarketItemsRefreshFailed;
		StoreEvents.OnRestoreTransactionsStarted -= onIAPRestoreStarted;
		StoreEvents.OnRestoreTransactionsFinished -= onIAPRestoreFinished;
		StoreEvents.OnGoodBalanceChanged 		-= onIAPGoodBalanceChanged;
		StoreEvents.OnUnexpectedStoreError 		-= onIAPUnexpectedStoreError;
		StoreEvents.OnIabServiceStarted 		-= onIabServiceStarted;
		StoreEvents.OnIabServiceStopped 		-= onIabServiceStopped;
	}

	#region coins
	/// <summary>
	/// Shows the balance alone when no session coins were gathered, otherwise "balance +session": a
	/// balance of 40 with 3 gathered shows "40 +3". Does nothing while the label or currency is
	/// unset.
	/// </summary>
	private void DisplayCoin()
	{
		if (txtCoin != null && currency != null)
		{
			if (haveCoins == 0)
			{
				txtCoin.text = string.Format("{0}", currency.GetBalance());
			}
			else
			{
				txtCoin.text = string.Format("{0} +{1}", currency.GetBalance(), haveCoins);
			}
		}
	}

	public void ResetCoin()
	{
		haveCoins = 0;
		DisplayCoin();
	}

	public void GotCoin()
	{
		haveCoins++;
		DisplayCoin();
	}

	public int GetCoin()
	{
		return haveCoins;
	}

	public int GetUserCoins()
	{
		return currency.GetBalance();
	}
	#endregion

	/// <summary>
	/// Maps the values 1 to 5 onto the five coin packs; any other value buys nothing.
	/// </summary>
	public void Buy(int item)
	{
		panelIndicator.gameObject.SetActive(true);
		switch (item)
		{
		case 1:
			StoreInventory.BuyItem(CCAssets.COIN1_PACK.ItemId);		
			break;
		case 2:
			StoreInventory.BuyItem(CCAssets.COIN2_PACK.ItemId);
			break;
		case 3:
			StoreInventory.BuyItem(CCAssets.COIN3_PACK.ItemId);
			break;
		case 4:
			StoreInventory.BuyItem(CCAssets.COIN4_PACK.ItemId);
			break;
		case 5:
			StoreInventory.BuyItem(CCAssets.COIN5_PACK.ItemId);
			break;
		}
	}

	public void Buy(string itemId)
	{
		StoreInventory.BuyItem(itemId);
	}

	public int GetItemCount(string itemId)
	{
		return StoreInventory.GetItemBalance(itemId);
	}

	/// <summary>
	/// Finds the good by a linear search of StoreInfo.Goods, then reads its JSON. Market-priced
	/// items return marketPrice with escape sequences unescaped; items priced in virtual currency
	/// return the amount plus " Coins", such as "50 Coins". Any other purchase type returns an
	/// empty string.
	/// </summary>
	public string GoodsMarketPrice(string itemId)
	{
		string price = string.Empty;

		VirtualGood		goods = null;
		for (int i = 0; i < StoreInfo.Goods.Count; i++)
		{
			VirtualGood item = StoreInfo.Goods[i];
			if (item.ItemId == itemId)
			{
				goods = item;
				break;
			}
		}

		if (goods != null)
		{
			string	purchaseType		= string.Empty;
			JSONObject	jsonGoods	= goods.toJSONObject();
			JSONObject jsonPurchaseItem = jsonGoods.GetField("purchasableItem");
			jsonPurchaseItem.ToDictionary().TryGetValue("purchaseType", out purchaseType);
			if (purchaseType == "market")
			{
				JSONObject jsonMarketItem = jsonPurchaseItem.GetField("marketItem");
				jsonMarketItem.ToDictionary().TryGetValue("marketPrice", out price);
				price = System.Text.RegularExpressions.Regex.Unescape(price);
			}
			else if (purchaseType == "virtualItem")
			{
				jsonPurchaseItem.ToDictionary().TryGetValue("pvi_amount", out price);
				price += " Coins";
			}
		}

		return price;
	}

	public string CharackterMarketPrice(string keyCharacter)
	{
		string itemId = ItemIdFromKeyCharacter(keyCharacter);
		return GoodsMarketPrice(itemId);
	}

	/// <summary>
	/// The twelve listed keys are used as item ids unchanged; any other key gets the "wm_" prefix,
	/// so "pirate" becomes "wm_pirate".
	/// </summary>
	string ItemIdFromKeyCharacter(string keyCharacter)
	{
		string itemId = string.Empty;

		if (keyCharacter == "boy1" || 
		    keyCharacter == "boy2" || 
		    keyCharacter == "boy3" || 
		    keyCharacter == "boystudy" ||
		    keyCharacter == "boyfashion" ||
		    keyCharacter == "boymohican" ||
		    keyCharacter == "girl1" ||
		    keyCharacter == "girl2" ||
		    keyCharacter == "girl3" ||
		    keyCharacter == "girlteacher" ||
		    keyCharacter == "girlgovernment" ||
		    keyCharacter == "girlyoga")
		{
			itemId = keyCharacter;
		}
		else
		{
			itemId = string.Format("wm_{0}", keyCharacter);
		}
		return itemId;
	}

	/// <summary>
	/// On insufficient coins it hides the indicator, offers a dialog that can open the IAP panel,
	/// and rethrows so the caller still sees the failure.
	/// </summary>
	public void BuyCharacter(string keyCharacter)
	{	
		panelIndicator.gameObject.SetActive(true);
		try
		{
			Buy(ItemIdFromKeyCharacter(keyCharacter));
		}
		catch (InsufficientFundsException e)
		{
			panelIndicator.gameObject.SetActive(false);
			Singleton<MsgBox>.Instance.ShowOkCancel( Singleton<MultiLangManager>.Instance.GetTextWithTag("notEnoughCoins"), 
			                                        Singleton<MultiLangManager>.Instance.GetTextWithTag("notEnoughCoinsGoIAP"), 
			                                        GotoIAP);

			throw e;
		}
	}

	void GotoIAP()
	{
		panelIAP.gameObject.SetActive(true);
	}

	public bool IsCharacterInInventory(string keyCharacter)
	{
		return StoreInventory.GetItemBalance(ItemIdFromKeyCharacter(keyCharacter)) > 0;
	}

	public void RemoveAds()
	{ 
		panelIndicator.gameObject.SetActive(true);
		Buy(CCAssets.NO_ADS_LIFETIME_PRODUCT_ID);
	}

	/// <summary>
	/// Leaves the indicator visible; onIAPRestoreFinished uses that to tell a restore started here
	/// from any other.
	/// </summary>
	public void Restore()
	{
		panelIndicator.gameObject.SetActive(true);

		SoomlaStore.RestoreTransactions();
	}

	/// <summary>
	/// Checks the balance before charging. With 7 coins, 5 moves are added and 2 coins remain; with
	/// 4 coins, nothing is charged and the dialog offering the IAP panel appears.
	/// </summary>
	public void BuyMove()
	{
		int coins = currency.GetBalance();
		if (coins >= FEE_MOVE)
		{
			BoughtMove();
		
			panelFailedMove.gameObject.SetActive(false);
			panelBoughtMove.gameObject.SetActive(true);
		}
		else
		{
			Singleton<MsgBox>.Instance.ShowOkCancel(Singleton<MultiLangManager>.Instance.GetTextWithTag("notEnoughCoins"), Singleton<MultiLangManager>.Instance.GetTextWithTag("notEnoughCoinsGoIAP"), GotoIAP);
		}
	}

	void BoughtCoins()
	{
		if (panelIAP != null)
		{
			panelIAP.gameObject.SetActive(false);
		}
	}
	
	void BoughtMove()
	{
		#region update save
		// Moves are added before the fee is taken, and the movement display is refreshed
		// afterwards.
		RoadManager.Instance.totalMovements += MOVEMENT_PER_FEE_MOVE;
		currency.Take(FEE_MOVE);
		RoadManager.Instance.DisplayMovement();
		#endregion
	}

	public void TakeCurrency(int amount)
	{
		if (currency != null)
		{
			currency.Take(amount);	
			DisplayCoin();
		}
	}

	public void GetCurrency(int amount)
	{
		if (currency != null)
		{
			currency.Give(amount);
			DisplayCoin();
		}
	}

	/// <summary>
	/// Runs on every balance change, including Take and Give calls from this class, so the label
	/// stays current and the new balance is saved.
	/// </summary>
	public void onIAPCurrencyBalanceChanged(VirtualCurrency pCurrency, int balance, int amountAdded)
	{
		DisplayCoin();
		pCurrency.Save(true);
	}
	
	public void onIAPInitialized()
	{
		currency = (VirtualCurrency)StoreInfo.GetItemByItemId("currency_cc");

		// PlayerPrefs returns 0 for a missing key, so the 10 starting coins are given only once
		// and the flag is then set to 1.
		int defaultCoins = PlayerPrefs.GetInt("DefaultCoins");
		if (defaultCoins == 0)
		{
			currency.Give(10);
			PlayerPrefs.SetInt("DefaultCoins", 1);
		}

		DisplayCoin();
	}

	public void onIAPGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) 
	{
		// Character goods are recognized only by "boy" or "girl" in their id.
		if(good.ItemId.Contains("boy") == true || good.ItemId.Contains("girl") == true)
		{
			panelIndicator.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the indicator, then branches on the item. The no-ads item sets the flag and shows a
	/// message, character ids do nothing further, and every other item is treated as a coin pack,
	/// which closes the IAP panel.
	/// </summary>
	public void onIAPItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		panelIndicator.gameObject.SetActive(false);
		if (pvi.ItemId == CCAssets.NO_ADS_LTVG.ItemId)
		{
			isAdsRemoved = true;

			string title = Singleton<MultiLangManager>.Instance.GetTextWithTag("gotNoAdsItem");
			string msg = Singleton<MultiLangManager>.Instance.GetTextWithTag("gotNoAdsItemMsg");
			Singleton<MsgBox>.Instance.Show(title, msg);
		}
		else if (pvi.ItemId.Contains("boy") == true || pvi.ItemId.Contains("girl") == true)
		{
		}
		else
		{
			BoughtCoins();
		}
	}
	
	public void onIAPMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
	}

	public void onIAPMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		panelIAP.gameObject.SetActive(false);
		panelIndicator.gameObject.SetActive(false);
		// The localized text and the item name are joined with no separator.
		Singleton<MsgBox>.Instance.Show("!", string.Format("{0}{1}", Singleton<MultiLangManager>.Instance.GetTextWithTag("purchaseCancel"), pvi.Name));
	}
	
	public void onIAPBillingSupported()
	{
	}
	
	public void onIAPBillingNotSupported()
	{
	}
	
	public void onIAPMarketRefund(PurchasableVirtualItem pvi)
	{
		panelIndicator.gameObject.SetActive(false);
		Singleton<MsgBox>.Instance.Show("!", "Refund : " + pvi.Name);
	}
	
	public void onIAPMarketItemsRefreshFailed(string message)
	{ 
		panelIndicator.gameObject.SetActive(false);
		Singleton<MsgBox>.Instance.Show("!", "Market Items Refresh Failed\r\n" + message);
	}

	public void onIAPUnexpectedStoreError(int errorCode)
	{
		panelIndicator.gameObject.SetActive(false);
		Singleton<MsgBox>.Instance.Show("!", "Error In Store\r\nErrorCode:  " + errorCode.ToString());
	}

	public void onIAPRestoreStarted()
	{
		Common.Log("onIAPRestoreStarted");
	}

	public void onIAPRestoreFinished(bool flag)
	{
		Common.Log("onIAPRestoreFinished  " + flag);
		// An active indicator means Restore started this restore, so its result is reported.
		// Otherwise the handler makes sure boy1 is owned by buying it when its balance is zero.
		if (panelIndicator.gameObject.activeSelf)
		{
			panelIndicator.gameObject.SetActive(false);
			if (flag)
			{
				Singleton<MsgBox>.Instance.Show("!", Singleton<MultiLangManager>.Instance.GetTextWithTag("restored"));
			}
			else
			{
				Singleton<MsgBox>.Instance.Show("!", "Failed to restore");
			}
		}
		else
		{
			Common.Log("RestoreFinished");
			if (IsCharacterInInventory("boy1") == false)
			{
				Common.Log("RestoreFinished buy boy1");
				// BuyCharacter shows the indicator again and may throw InsufficientFundsException,
				// which then propagates out of this event handler.
				BuyCharacter("boy1");
			}
		}
	}

	public void onIabServiceStarted()
	{
	
	}

	public void onIabServiceStopped()
	{
	
	}
}
