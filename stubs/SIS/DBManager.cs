// Replacement for the Simple IAP System's database: funds, player data and the non-consumable products
// sold, kept for the run.
using System.Collections.Generic;
using SimpleJSON;

namespace SIS
{
	public static class DBManager
	{
		static Dictionary<string, int> funds = new Dictionary<string, int> ();
		static Dictionary<string, JSONNode> playerData = new Dictionary<string, JSONNode> ();
		static HashSet<string> purchases = new HashSet<string> ();

		public static int GetFunds (string currency) { int amount; return funds.TryGetValue (currency, out amount) ? amount : 0; }

		public static void SetFunds (string currency, int amount) { funds [currency] = amount; }

		public static JSONNode GetPlayerData (string key) { JSONNode node; return playerData.TryGetValue (key, out node) ? node : new JSONNode (); }

		public static void SetPlayerData (string key, JSONNode data) { playerData [key] = data; }

		public static bool IsPurchased (string id) { return purchases.Contains (id); }

		public static void SetPurchase (string id) { purchases.Add (id); }

		/// <summary>A new player's database: no funds, no player data, nothing bought.</summary>
		public static void Clear () { funds.Clear (); playerData.Clear (); purchases.Clear (); }
	}
}
