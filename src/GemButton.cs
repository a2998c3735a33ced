/*
 * Shows a timed banner button whose display time is set in minutes and counted down in seconds
 * each frame. The banner cycles through bannerText every textDisplayTime seconds, then switches to
 * a countdown for the last 30 seconds. Running out of time or a click removes the button through
 * RemoveButton.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GemButton : MonoBehaviour {
	public Animator anim;
	public Text banner;
	public float displayTime;

	public float textDisplayTime;
	public string[] bannerText;
	private float textTimer;
	private bool removeButton;
	public LevelMainMenu manager;
	private int whichText;
	private bool clicked;

	// Use this for initialization
	void Start () {
		//convert minutes to seconds
		displayTime *= 60;
		anim.SetTrigger ("Enter");
		banner.text = bannerText [0];
		if (GameObject.FindGameObjectWithTag ("Manager")) {
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<LevelMainMenu>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!removeButton) {
			textTimer += Time.deltaTime;
			displayTime -= Time.deltaTime;
			// In the last 30 seconds only the countdown shows; reaching zero flags removal, which
			// happens on the next frame.
			if (displayTime <= 30) {
				banner.text = ConvertTime();
				if(displayTime <= 0){
					removeButton = true;
				}
			} else {
				// The last bannerText slot is never shown as text: while it is selected, the
				// countdown shows instead. With three entries, slot 2 shows the time.
				if(whichText == bannerText.Length - 1){
					banner.text = ConvertTime();
				}
				if(textTimer >= textDisplayTime){
					textTimer = 0;
					whichText++;
					if(whichText == bannerText.Length){
						whichText = 0;
					}
					if(whichText != bannerText.Length - 1){
						banner.text = bannerText[whichText];
					}
				}
			}
		} else {
			RemoveButton();
			enabled = false;
		}
	}

	string ConvertTime(){
		string returnString = string.Empty;
		// For example, 75.4 rounds to 75, giving "1m 15s left"; under a minute the minutes part is
		// left out.
		float minutes = Mathf.Floor (Mathf.Round (displayTime) / 60);
		float seconds = Mathf.Round (displayTime) % 60;
		string min = string.Empty;
		if (minutes != 0) {
			min = minutes.ToString ("0") + "m ";
		}
		returnString = min + seconds.ToString ("0") + "s left";
		return returnString;
	}

	private void RemoveButton(){
		Constants.control.timeSinceLastAd = 0;
		manager.adShown = false;
		manager.teacherObject.show = true;
		anim.SetTrigger ("Exit");
		// The one-second delay lets the exit animation play before the object is destroyed.
		Destroy (gameObject, 1f);
	}

	void OnMouseDown(){
		if (!clicked) {
			print ("clicked");
			manager.NavButtonClicked ("Shop");
			manager.showAd ();
			clicked = true;
			RemoveButton ();
		}
	}
}
