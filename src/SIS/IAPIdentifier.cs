/*
 * Serializable id whose GetIdentifier returns it only while overridden is set, otherwise null.
 */
namespace SIS {
	[System.Serializable]
	public class IAPIdentifier {
		
		public bool overridden;
		public string id;
		
		public IAPIdentifier() {
		}
		public string GetIdentifier() {
			if(overridden) {
				return id;
			}
			return null;
		}

	}
}
