//Stand-in for the app store's billing service that PurchaserScript sells through: a small price list
//of its own, initialization, prices, purchases and restore. It answers every purchase unpaid; only a
//test's own call makes it pay, makes its initialization fail, or turns payments off.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		static readonly Dictionary<string, string> priceList = new Dictionary<string, string>
		{
			{ "consumable.hints", "$0.99" },
			{ "nonconsumable.unlocklevels", "$2.99" },
			{ "nonconsumable.disableads", "$1.99" }
		};
		static readonly List<string> products = new List<string> ();
		static bool paying;
		static string initFailure;
		static bool paymentsOff;

		//Tests' own calls
		public static void Reset ()
		{
			products.Clear ();
			paying = false;
			initFailure = null;
			paymentsOff = false;
		}

		public static void PayPurchases ()
		{
			paying = true;
		}

		public static void FailInitialization (string reason)
		{
			initFailure = reason;
		}

		public static void RestrictPayments ()
		{
			paymentsOff = true;
		}

		public static void Initialize (string[] productIds, Action onInitialized, Action<string> onFailed)
		{
			string unknown = Array.Find (productIds, id => !priceList.ContainsKey (id));
			if (initFailure != null || unknown != null)
			{
				onFailed (initFailure ?? "NoProductsAvailable " + unknown);
				return;
			}
			products.AddRange (productIds);
			onInitialized ();
		}

		public static bool CanMakePayments ()
		{
			return !paymentsOff;
		}

		public static string GetPrice (string productId)
		{
			return products.Contains (productId) ? priceList [productId] : "";
		}

		public static void Purchase (string productId, Action<string> onPaid, Action<string, string> onFailed)
		{
			if (!products.Contains (productId))
			{
				onFailed (productId, "ProductUnavailable");
			}
			else if (paymentsOff)
			{
				onFailed (productId, "PurchasingUnavailable");
			}
			else if (!paying)
			{
				onFailed (productId, "PaymentDeclined");
			}
			else
			{
				onPaid (productId);
			}
		}

		//The stand-in holds no past purchases to hand back: it says whether the restore could run
		public static void RestoreTransactions (Action<bool> onDone)
		{
			onDone (products.Count > 0 && !paymentsOff);
		}
	}
}
