/*
 * Serializable group with an id and name, holding its IAPObject entries in a list created with the
 * object.
 */
using System.Collections.Generic;

namespace SIS {
	[System.Serializable]
	public class IAPGroup {
		
		public string id;
		public string name;
		
		public List<IAPObject> items = new List<IAPObject>();
		
		public IAPGroup() {
		}
		
	}
}
