// Replacement for the Simple IAP System's shop UI: the shop instance, its items, a message text, and
// selection of a bought item, which raises the select and deselect events.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SIS
{
	public class ShopManager : MonoBehaviour
	{
		public static Action<string> itemSelectedEvent;
		public static Action<string> itemDeselectedEvent;

		public Text message;
		static ShopManager instance;
		string selected;

		void Awake ()
		{
			instance = this;
		}

		public static ShopManager GetInstance () { return instance; }

		public static IAPItem GetIAPItem (string id)
		{
			foreach (IAPItem item in instance.GetComponentsInChildren<IAPItem> ()) if (item.id == id) return item;
			return null;
		}

		public static void ShowMessage (string text) { instance.message.text = text; }

		/// <summary>Selecting a bought item deselects the one selected before it; any other id changes nothing.</summary>
		public static void SelectItem (string id)
		{
			if (!DBManager.IsPurchased (id)) return;
			if (instance.selected != null && itemDeselectedEvent != null) itemDeselectedEvent (instance.selected);
			instance.selected = id;
			if (itemSelectedEvent != null) itemSelectedEvent (id);
		}
	}

	public class IAPItem : MonoBehaviour
	{
		public string id;
		public Text description;
		public bool purchased;

		public void Purchased (bool state) { purchased = state; }
	}
}
