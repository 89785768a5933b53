using UnityEngine;
using System;
using Billing;

/// <summary>
/// In-app purchases of the shop. Sets the store up with the three products when it starts; a paid
/// purchase is granted in LevelProgressControl before the shop's success callback hears of it.
/// </summary>
public class PurchaserScript : MonoBehaviour
{
	//Product ids as the store knows them
	public const string kProductIDConsumableHints = "consumable.hints";
	public const string kProductIDNonConsumableUnlockLevels = "nonconsumable.unlocklevels";
	public const string kProductIDNonConsumableDisableAds = "nonconsumable.disableads";

	//Item numbers handed to the success callback
	public const int kIdConsumableHints = 1;
	public const int kIdNonConsumableUnlockLevels = 2;
	public const int kIdNonConsumableDisableAds = 3;

	//Hints in one purchase
	public const int HintPerPurchase = 25;

	//False where the device restricts payments (iOS)
	[HideInInspector] public bool canMakePayments;

	//Callbacks set by the shop
	public Action purchaserInitCallback;
	public Action<string> purchaserInitFailCallback;
	public Action<string> purchaserGeneralCallback;
	public Action<int> purchaserSuccessCallback;

	bool isInitialized;

	// Use this for initialization
	void Start ()
	{
		Store.Initialize (new string[] { kProductIDConsumableHints, kProductIDNonConsumableUnlockLevels, kProductIDNonConsumableDisableAds }, OnInitialized, OnInitializeFailed);
	}

	void OnInitialized ()
	{
		isInitialized = true;
		canMakePayments = Store.CanMakePayments ();

		if (purchaserInitCallback != null)
		{
			purchaserInitCallback ();
		}
	}

	void OnInitializeFailed (string error)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log ("PurchaserScript : initialization failed " + error);
		}

		if (purchaserInitFailCallback != null)
		{
			purchaserInitFailCallback (error);
		}
	}

	public bool IsInitialized ()
	{
		return isInitialized;
	}

	public void BuyConsumableHints ()
	{
		BuyProductID (kProductIDConsumableHints);
	}

	public void BuyNonConsumableUnlockLevels ()
	{
		BuyProductID (kProductIDNonConsumableUnlockLevels);
	}

	public void BuyNonConsumableDisableAds ()
	{
		BuyProductID (kProductIDNonConsumableDisableAds);
	}

	//iOS only
	public void RestorePurchases ()
	{
		if (!isInitialized)
		{
			ReportMessage ("Sorry, the shop is not ready yet. Please try again later.");
			return;
		}

		Store.RestoreTransactions (result => ReportMessage (result ? "Your purchases have been restored." : "Sorry, your purchases could not be restored."));
	}

	public string ShopGetItemPrice (string productId)
	{
		return isInitialized ? Store.GetPrice (productId) : "";
	}

	void BuyProductID (string productId)
	{
		if (!isInitialized)
		{
			ReportMessage ("Sorry, the shop is not ready yet. Please try again later.");
			return;
		}

		Store.Purchase (productId, OnPurchasePaid, OnPurchaseFailed);
	}

	//Grant the product, then tell the shop
	void OnPurchasePaid (string productId)
	{
		int id;

		if (productId == kProductIDConsumableHints)
		{
			LevelProgressControl.control.hintPotCount += HintPerPurchase;
			id = kIdConsumableHints;
		}
		else if (productId == kProductIDNonConsumableUnlockLevels)
		{
			LevelProgressControl.control.iapUnlockLevels = true;
			id = kIdNonConsumableUnlockLevels;
		}
		else
		{
			LevelProgressControl.control.iapDisableAds = true;
			id = kIdNonConsumableDisableAds;
		}

		if (purchaserSuccessCallback != null)
		{
			purchaserSuccessCallback (id);
		}
	}

	void OnPurchaseFailed (string productId, string reason)
	{
		ReportMessage ("Sorry, your purchase could not be completed (" + reason + ").");
	}

	void ReportMessage (string message)
	{
		if (purchaserGeneralCallback != null)
		{
			purchaserGeneralCallback (message);
		}
	}
}
