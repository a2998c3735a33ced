using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends the bear with the chosen level. A tap while bears are left toggles sending it; the level
/// reads the choice from Constants.control.hasBear.
/// </summary>
public class BearButton : MonoBehaviour {

	public int bearQuantity;
	public bool sendingBear;
	public LevelMainMenu manager;
	public Text buttonText;

	void OnMouseDownAsButton () {
		if (bearQuantity > 0) {
			sendingBear = !sendingBear;
			Constants.control.hasBear = sendingBear;
		}
		ChangeButtonState ();
	}

	public void ChangeButtonState () {
		if (bearQuantity == 0) {
			buttonText.text = "NO BEARS LEFT";
		} else if (sendingBear) {
			buttonText.text = "BEAR GOING!\n" + bearQuantity + " LEFT";
		} else {
			buttonText.text = "SEND BEAR?\n" + bearQuantity + " LEFT";
		}
	}
}
