// Replacement for the Simple IAP System's store: the store's groups of products, the purchase and
// selection events, and the buy call of the shop's buy button. A product whose requirement is not met
// is refused. Virtual prices are paid from DBManager funds. Real-money products go to a billing
// stand-in that answers unpaid. DBManager records each non-consumable product sold.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SIS
{
	public class IAPObject
	{
		public string id;
		public ProductType type;
		public List<IAPCurrency> virtualPrice = new List<IAPCurrency> ();
		public IAPRequirement requirement;
	}

	public class IAPManager : MonoBehaviour
	{
		public static Action<string> inventoryRequestFailedEvent;
		public static Action<string> purchaseSucceededEvent;
		public static Action<string> purchaseFailedEvent;
		public static bool isDebug;
		/// <summary>The billing stand-in's answer for real-money products; only a test's own call sets it to pay.</summary>
		public static bool billingPays;

		public List<IAPGroup> IAPs = new List<IAPGroup> ();
		static IAPManager instance;

		void Awake ()
		{
			instance = this;
		}

		/// <summary>A store that starts hands its events to the IAPListener on its own GameObject, and to no earlier one.</summary>
		void Start ()
		{
			inventoryRequestFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			ShopManager.itemSelectedEvent = null;
			ShopManager.itemDeselectedEvent = null;
			GetComponent<IAPListener> ().Init ();
		}

		public static IAPObject GetIAPObject (string id)
		{
			foreach (IAPGroup group in instance.IAPs)
				foreach (IAPObject item in group.items) if (item.id == id) return item;
			return null;
		}

		public static void PurchaseProduct (string id)
		{
			IAPObject item = GetIAPObject (id);
			if (item.requirement != null && DBManager.GetPlayerData (item.requirement.entry).AsInt < item.requirement.target) {
				purchaseFailedEvent (item.requirement.labelText);
				return;
			}
			if (item.virtualPrice.Count == 0) {
				if (billingPays) Sold (item);
				else purchaseFailedEvent ("Purchase failed: payment was not completed.");
				return;
			}
			foreach (IAPCurrency price in item.virtualPrice)
				if (DBManager.GetFunds (price.name) < price.amount) {
					purchaseFailedEvent ("Insufficient funds: " + price.amount + " " + price.name + " needed.");
					return;
				}
			foreach (IAPCurrency price in item.virtualPrice) DBManager.SetFunds (price.name, DBManager.GetFunds (price.name) - price.amount);
			Sold (item);
		}

		static void Sold (IAPObject item)
		{
			if (item.type != ProductType.Consumable) DBManager.SetPurchase (item.id);
			purchaseSucceededEvent (item.id);
		}
	}
}
