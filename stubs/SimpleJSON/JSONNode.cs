// Replacement for the SimpleJSON asset: the number node that SIS player data holds.
namespace SimpleJSON
{
	public class JSONNode
	{
		protected string value = "";
		public int AsInt { get { int n; return int.TryParse (value, out n) ? n : 0; } }
	}

	public class JSONData : JSONNode
	{
		public JSONData (int number) { value = number.ToString (); }
	}
}
