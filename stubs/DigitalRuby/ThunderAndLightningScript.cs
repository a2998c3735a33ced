// Stand-in for the Thunder and Lightning asset: a renderer effect, which has nothing to draw here.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	public class ThunderAndLightningScript : MonoBehaviour
	{
		public void CallIntenseLightning ()
		{
			print ("lightning strike");
		}
	}
}
