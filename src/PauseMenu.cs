/*
 * Unpauses by clearing the shared paused flag and restoring normal time scale.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public void HidePauseMenu()
	{
		print ("HidePauseMenucalled");
		Constants.control.paused = false;
        Time.timeScale = 1;
	}//end of HidePauseMenu
}
