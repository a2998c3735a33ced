/*
 * Shows a rewarded video ad, pausing the game and menu music while it plays, and grants 5 gems
 * when it is watched to the end. ShowAd starts the ad with AdCallbackhandler as its result
 * callback and starts WaitForAd, which polls Advertisement.isShowing every frame before unpausing.
 * Start finds both UI managers on the object tagged "Manager".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using SIS;

public class AdManager : MonoBehaviour
{
	public static AdManager ads;
	public LevelMainMenu menuManager;
	public ItemManager gameManager;

	void Awake()
	{
		ads = this;
	}
	void Start()
	{
		menuManager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<LevelMainMenu> ();
		gameManager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> ();
	}
	public void ShowAd (string zone = "")
	{
		if (string.Equals (zone, ""))
		{
			zone = null;
		}

		// Only the "rewardedVideo" placement is checked; if it is not ready, nothing is shown and
		// the game is not paused.
		if (Advertisement.IsReady ("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = AdCallbackhandler };
			Advertisement.Show ("rewardedVideo", options);
			StartCoroutine (WaitForAd ());
		}
	}

	public bool AdIsAvailable()
	{
		return Advertisement.IsReady ("rewardedVideo");
	}
	public void adTest (string testString)
	{
		print (testString);
	}
	void AdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("Ad Finished. Rewarding player...");
			// Either manager may be null, depending on which components the "Manager" object has,
			// so each is updated only when found.
			if (menuManager != null)
			{
				menuManager.adShown = false;
				menuManager.SetAdInterval ();
				ShopManager.ShowMessage ("You've been awarded 5 gems.\nCongratulations!");
			}
			if (gameManager != null)
			{
				gameManager.tipTitle.text = "Congratulations!";
				gameManager.tipText.text = "You've been awarded\n5 gems!";
				gameManager.gemButton.SetActive (false);
			}
			Constants.control.timeSinceLastAd = 0;


			int gemCount = DBManager.GetFunds ("Gems");
			// Adds 5 to the stored count, for example 12 gems become 17.
			DBManager.SetFunds ("Gems", gemCount + 5);
			break;
		case ShowResult.Skipped:
			Debug.Log ("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Failed:
			Debug.Log ("I swear this has never happened to me before");
			break;
		}
	}
	IEnumerator WaitForAd()
	{
		Constants.control.paused = true;
		if (menuManager != null)
		{
			menuManager.menuMusic.Pause ();
		}
		// Yields one frame, then waits each frame until the ad stops showing.
		yield return null;
		while (Advertisement.isShowing)
		{
			yield return null;
		}
		Constants.control.paused = false;
		if (menuManager != null)
		{
			menuManager.menuMusic.Play ();
		}
	}
}
