/*
 * Holds a serializable name and integer amount pair, with no behaviour of its own.
 */
namespace SIS {
	[System.Serializable]
	public class IAPCurrency {
		
		public string name;
		public int amount;
		
		public IAPCurrency() {
		}
		
	}
}
