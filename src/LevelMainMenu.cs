/*
 * Drives the menu's screen flow. A screen name passed to NavButtonClicked (Worlds, Levels,
 * CurrentLevel, Play or BackButton) fires matching Animator triggers on the main and MLM cameras,
 * switches the lights, shows or hides the world canvas, and is saved to
 * Constants.control.menuDesination so the menu reopens there. Start loads the saved data, restores
 * that destination and spawns one FriendlyMenuMovement companion per unlocked voxie. Update turns
 * the world sphere toward the slider, converts swipes on the Worlds screen into slider steps, and
 * adds a gem ad button once the ad interval has passed. LevelButtonClicked loads a level's Goals
 * prefab so that Play can load that level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelMainMenu : MonoBehaviour
{

	public GameObject ShopManager;

	public Slider scrollWorlds;
	public GameObject worldSphere;
	public GameObject levelSelectIconHolder;
	Quaternion rotation;


	public GameObject levelDataPrefab;
	public GameObject levelsScreenText;
	public GameObject[] levelSelectIcon;
	public GameObject[] levelSelectScreens;
	GameObject currentIcon;
	public GameObject currentLevelScreen;
	/// <summary>
	/// The world index the sphere last finished turning to. While the slider differs from it,
	/// Update treats a turn as in progress.
	/// </summary>
	float sliderCurrentValue;
	bool sliderValueChanged;
	public GameObject mainCamera;
	public Canvas cg;
	public GameObject MLMCamera;
	Animator MLMAnim;
	float changeTime = .25f;
	public GameObject loadingCamera;
	public GameObject loadingScreen;

	public Light worldsLight;
	public Light levelsLight;
	public Light levelsSpotLight;
	public Light currentLevelLight;
	public Light shopLight;

	/// <summary>
	/// These hold names that passed through NavButtonClicked; BackButton returns to PreviousScreen
	/// except when leaving Levels.
	/// </summary>
	string CurrentScreen;
	string PreviousScreen;

	string currentLevelName;

	string levelGoal1;
	string levelGoal2;
	string levelGoal3;

	public bool levelHasVoxie;



	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;
    
	AudioSource menuButtonClick;
	public AudioSource menuMusic;

    
	//  ads
	[Header ("Ad related variables")]
	public bool adShown;
	public float adIntervalMin;
	public float adIntervalMax;
	/// <summary>
	/// Set by SetAdInterval in seconds, from the min and max given in minutes, e.g. 2 and 4 give a
	/// value between 120 and 240.
	/// </summary>
	public float adInterval;
	public GameObject AdButtonHolder;
	public GameObject gemButtonObject;
    
	GameObject gemButton;

    
	//  Teacher
	public TeacherMenu teacherObject;
    
	//  Sound Controls
	[Header ("Sound Controls")]
	public CanvasGroup soundControls;

	//  Menu voxie stuff
	[Header ("Menu Voxie holder")]
	public GameObject voxieHolder;
	public GameObject[] voxieDestinations;

	static Dictionary<string, int> levelIndices;





	// Use this for initialization
	void Start ()
	{

		SetAdInterval ();
		Constants.control.Load ();

		// With no saved destination, the menu starts on Worlds.
		if (Constants.control.menuDesination == null) {
			print ("menuDestination is null");
			CurrentScreen = "Worlds";
			Constants.control.menuDesination = CurrentScreen;
		}
		// A saved CurrentLevel or Play falls back to Levels, because currentLevelName and
		// levelDataPrefab are only filled by LevelButtonClicked.
		if (Constants.control.menuDesination == "CurrentLevel") {
			Constants.control.menuDesination = "Levels";
		} else if (Constants.control.menuDesination == "Play") {
			Constants.control.menuDesination = "Levels";
		}
		
		MLMAnim = MLMCamera.GetComponent<Animator> ();


		print ("navdest" + Constants.control.menuDesination.ToString ());
			
		rotation.eulerAngles = new Vector3 (0, 0, 00);

		sliderCurrentValue = scrollWorlds.value;

		// CurrentScreen can still be null here, which lights Worlds through the default case; the
		// navigation below switches the lights again.
		LightSwitch ();

		menuButtonClick = GetComponent<AudioSource> ();

		// sliderCurrentValue was read before this restore, so if the saved world differs, e.g. 2
		// against 0, Update sees the gap and turns the sphere toward 60 degrees.
		scrollWorlds.value = Constants.control.currentWorld;

		TurnOffLoadingScreen ();
		// The loading screen is turned off first; the saved destination is then applied through
		// the normal navigation path.
		LoadingCamera ();

		MakeVoxies ();

	}

	void MakeVoxies(){
		foreach (string voxieName in Constants.control.unlockedVoxies) {
			
			addVoxie (voxieName);
		}
	}


	/// <summary>
	/// The object spawns at (5,5,5), and its Start later moves it onto a random destination. That
	/// is why destination and voxieName are assigned here, right after Instantiate, before that
	/// Start runs.
	/// </summary>
	public void addVoxie(string whichVoxie){
		GameObject temp = (GameObject)Instantiate (voxieHolder, new Vector3 (5, 5, 5), Quaternion.identity);
		temp.GetComponent<FriendlyMenuMovement> ().destination = voxieDestinations;
		temp.GetComponent<FriendlyMenuMovement>().voxieName = whichVoxie;
	}




	/// <summary>
	/// Reads the bear count from SIS player data. A count of zero clears hasBear and sendingBear.
	/// The button is shown only when the chosen level's Goals reports a voxie, so this has to run
	/// after levelHasVoxie is set.
	/// </summary>
	void BearButtonSwitch(){

		GameObject bearButton = currentLevelScreen.GetComponent<CurrentLevelScreen> ().bearButtonHolder;
		int bearNumber = 0;
		bearButton.GetComponent<BearButton> ().bearQuantity = SIS.DBManager.GetPlayerData ("bear").AsInt;
		bearNumber = SIS.DBManager.GetPlayerData ("bear").AsInt;
		print ("bearQuantity = " + bearNumber);
		if (bearNumber == 0) {
			Constants.control.hasBear = false;
			bearButton.GetComponent<BearButton> ().sendingBear = false;
		}
		bearButton.GetComponent<BearButton> ().manager = this;
		if (levelHasVoxie) {
			bearButton.SetActive (true);
			bearButton.GetComponent<BearButton> ().ChangeButtonState ();
		} else {
			bearButton.SetActive (false);
		}

	}

	void TurnOffLoadingScreen(){
		print ("turning off loading screen");
		loadingCamera.GetComponent<Camera> ().enabled = false;
		loadingScreen.GetComponent<Canvas> ().enabled = false;
	}

	void LoadingCamera(){
		print ("navdest"+Constants.control.menuDesination);
		NavButtonClicked (Constants.control.menuDesination);
		
	}

	void AndroidBackButtonReset(){
		androidBackButtonPressed = false;
		PreviousScreen = "Worlds";
	}

	bool androidBackButtonPressed;
	// Update is called once per frame
	void Update ()
	{
		
		if (Input.GetKey (KeyCode.Escape) && !androidBackButtonPressed) {
			print ("back button pressed");
		}
		
		// adShown makes this fire only once per menu session. The teacher is hidden so it does not
		// show alongside the gem button.
		if (!adShown && Constants.control.timeSinceLastAd >= adInterval && AdManager.ads.AdIsAvailable () && !Constants.control.isAmazon) {
			adShown = true;
			teacherObject.show = false;
			AddGemButton ();
		}
		// The slider is locked while the sphere is turning, so it cannot start a new turn until
		// the current one settles.
		if (sliderCurrentValue != scrollWorlds.value) {
			sliderValueChanged = true;
			scrollWorlds.interactable = false;
		} else {
			sliderValueChanged = false;
			scrollWorlds.interactable = true;
		}

		if (sliderValueChanged) {
			Vector3 startAngle = worldSphere.transform.localEulerAngles;
			// Each world is 30 degrees of yaw, e.g. slider value 3 targets 90.
			Vector3 targetAngle = new Vector3 (0, scrollWorlds.value * 30, 0);

			// The sphere eases toward the target by 3 × deltaTime of the remaining gap each frame,
			// then snaps once it is within 2 degrees, and only at that point is the world saved to
			// Constants.
			if (Vector3.Distance (startAngle, targetAngle) > 2) {
				Vector3 temp = Vector3.LerpUnclamped (startAngle, targetAngle, Time.deltaTime * 3f);
				worldSphere.transform.localEulerAngles = temp;
			} else {
				worldSphere.transform.localEulerAngles = targetAngle;
				sliderCurrentValue = scrollWorlds.value;
				Constants.control.currentWorld = (int)sliderCurrentValue;
			}

		}

		if (CurrentScreen == "Worlds") {
			if (Input.GetMouseButtonDown (0)) {
				firstPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			}

			if (Input.GetMouseButtonUp (0)) {
				secondPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

				if (secondPressPos != firstPressPos) {
                    
					// Only a mainly horizontal swipe longer than 10 pixels counts. Swiping left
					// (negative x) moves to the next world; the slider keeps the value inside its
					// own range.
					if (Mathf.Abs (currentSwipe.x) > Mathf.Abs (currentSwipe.y)) {
						if (Mathf.Abs (currentSwipe.x) > 10) {
							currentSwipe.Normalize ();
							if (currentSwipe.x < 0f) {
								scrollWorlds.value++;
							} else {
								scrollWorlds.value--;
							}
						}
					} else if (currentSwipe.y < 0f) {
						
					}
				}
			}
		}
	}

	/// <summary>
	/// The icon for the current world is enlarged by 0.5 on each axis on top of the prefab's scale.
	/// NavButtonClicked destroys it half a second after the menu leaves Levels.
	/// </summary>
	public void SetLevelIcon(){
		currentIcon =(GameObject)Instantiate (levelSelectIcon [(int)scrollWorlds.value], levelSelectIconHolder.transform.position, Quaternion.identity);
		currentIcon.transform.parent = levelSelectIconHolder.transform;
		currentIcon.transform.localScale += new Vector3 (0.5f, 0.5f, 0.5f);
		currentIcon.transform.Rotate ( 2.0f, 230, 0.0f, Space.Self);
	}

	public void ShowLevelSelection(){
		print ("scrollworlds.value = " + scrollWorlds.value);
		for (int i = 0; i < levelSelectScreens.Length; i++) {
			// The float slider value is compared with the int index, so a screen turns on only
			// when the value is a whole number inside the array.
			if (i == scrollWorlds.value) {
				levelSelectScreens [i].SetActive (true);
				print ("i = " + i);
			} else {
				levelSelectScreens [i].SetActive (false);
			}
		}
	}


	public void LevelClicked(){
		
		SetLevelIcon ();

		levelsScreenText.GetComponent<Text> ().text = Constants.control.WorldTitles [(int)scrollWorlds.value];
	}



	/// <summary>
	/// All lights are switched off first, so exactly one is on afterwards; an unknown or null
	/// screen name lights Worlds.
	/// </summary>
	void LightSwitch(){
		worldsLight.enabled = false;
		levelsLight.enabled = false;
		levelsSpotLight.enabled = false;
		shopLight.enabled = false;
		currentLevelLight.enabled = false;
		switch (CurrentScreen) {
		case "Worlds":
			worldsLight.enabled = true;
			break;
		case "Levels":
			levelsLight.enabled = true;
			break;
		case "Shop":
			shopLight.enabled = true;
			break;
		case "CurrentLevel":
			currentLevelLight.enabled = true;
			break;
		default:
			worldsLight.enabled = true;
			break;
		}
	}

	public void LevelButtonClicked (MadLevelManager.MadLevelIcon icon){


		menuButtonClick.Play ();


		print ("icon name is " +( icon.levelIndex + 1).ToString ());
		print ("arg = " + icon.level.arguments);



		// levelIndex is zero-based, e.g. index 0 shows "Level 1".
		currentLevelScreen.GetComponent<CurrentLevelScreen> ().levelNumber.text = "Level " + ( icon.levelIndex + 1);

		bool star1Condition = MadLevelManager.MadLevelProfile.GetLevelBoolean (icon.level.name, "star_1");
		bool star2Condition = MadLevelManager.MadLevelProfile.GetLevelBoolean (icon.level.name, "star_2");
		bool star3Condition = MadLevelManager.MadLevelProfile.GetLevelBoolean (icon.level.name, "star_3");
		int howMuchScore = MadLevelManager.MadLevelProfile.GetLevelInteger (icon.level.name, "score");



		currentLevelScreen.GetComponent<CurrentLevelScreen>().star1On = star1Condition;
		currentLevelScreen.GetComponent<CurrentLevelScreen>().star2On = star2Condition;
		currentLevelScreen.GetComponent<CurrentLevelScreen>().star3On = star3Condition;

		currentLevelScreen.GetComponent<CurrentLevelScreen>().highScore.text = "HIGH SCORE:\n" + howMuchScore;

		// The previous Goals instance is destroyed so that only one level's data is driving the
		// screen.
		if (levelDataPrefab != null) {
			Destroy (levelDataPrefab);
		}


		// The Resources asset name is the level name with underscores in place of spaces, e.g.
		// "Level 3" becomes "Level_3".
		string levelData = icon.level.name.Replace(" ", "_");
		levelDataPrefab = (GameObject)Instantiate (Resources.Load (levelData, typeof(GameObject)));
		levelDataPrefab.GetComponent<Goals> ().isMainMenu = true;
		levelHasVoxie = levelDataPrefab.GetComponent<Goals>().voxie;

		NavButtonClicked ("CurrentLevel");

		levelDataPrefab.GetComponent<Goals> ().currentLevelScreen = currentLevelScreen.GetComponent<CurrentLevelScreen> ();
		levelDataPrefab.GetComponent<Goals> ().SetUpCurrentLevelScreenValues ();
		currentLevelScreen.GetComponent<CurrentLevelScreen> ().hasVoxie = levelHasVoxie;
		currentLevelScreen.GetComponent<CurrentLevelScreen> ().UpdateCurrentPage ();
		// Stored for LoadNewLevel, which reads it only when Play is chosen later.
		currentLevelName = icon.level.name;
		BearButtonSwitch ();
	}


	public void NavButtonClicked (string destination){
		print ("nbc called");
		menuButtonClick.Play ();

		teacherObject.ChangeText (destination);
		print ("MLM.currentWorldName = " + MadLevelManager.MadLevel.currentGroupName.ToString());
		// Leaving Levels removes the icon that SetLevelIcon created there.
		if (CurrentScreen == "Levels" && destination != "Levels") {
			Destroy (currentIcon, 0.5f);
		}

		print ("destination = " + destination);
		// An empty name sends the menu to Worlds.
		if (destination == string.Empty) {
			destination = "Worlds";
			print ("destination 2= " + destination);
		}

		// Back from Levels always goes to Worlds. From anywhere else it goes to the screen before,
		// e.g. from CurrentLevel opened via Levels, it returns to Levels.
		if (destination == "BackButton") {
			if (CurrentScreen == "Levels") {
				destination = "Worlds";
			} else {
				destination = PreviousScreen;
			}
		}

		PreviousScreen = CurrentScreen;
		CurrentScreen = destination;

		// Saving on every navigation lets Start reopen the menu on this screen.
		Constants.control.menuDesination = destination;
		Constants.control.Save ();

		// Play shows the loading screen, hides the sound controls and loads currentLevelName after
		// 1 s; it skips the camera triggers and lights.
		if (destination == "Play") {
			loadingCamera.GetComponent<Camera> ().enabled = true;
			loadingScreen.GetComponent<Canvas> ().enabled = true;

			soundControls.alpha = 0;
				
			Invoke ("LoadNewLevel", 1);
		} else {
			// The Animator trigger names are the same as the screen names, so any new screen needs
			// a matching trigger on both controllers.
			mainCamera.GetComponent<Animator> ().SetTrigger (destination);


			MLMAnim.SetTrigger (destination);

			LightSwitch ();
		}
		// The world canvas is visible and clickable only on the Worlds screen.
		if (destination == "Worlds") {
			cg.GetComponentInChildren<CanvasGroup> ().alpha = 1;
			cg.GetComponentInChildren<CanvasGroup> ().interactable = true;
		} else {
			cg.GetComponentInChildren<CanvasGroup> ().alpha = 0;
			cg.GetComponentInChildren<CanvasGroup> ().interactable = false;
		}
		// Entering Levels activates the matching world's screen, spawns its icon and sets the
		// title from WorldTitles.
		if (destination == "Levels") {			
			ShowLevelSelection ();
			LevelClicked ();
		}
	}

	void LoadNewLevel(){
		MadLevelManager.MadLevel.LoadLevelByName (currentLevelName);

	}


	void AddGemButton(){
		gemButton = (GameObject)Instantiate (gemButtonObject, Vector3.zero, Quaternion.identity);
		gemButton.transform.parent = AdButtonHolder.transform;
		gemButton.transform.localPosition = Vector3.zero;
		// The button copies the holder's rotation and scale so that it lines up with the holder.
		gemButton.transform.localEulerAngles = AdButtonHolder.transform.localEulerAngles;
		gemButton.transform.localScale = AdButtonHolder.transform.localScale;
	}


	public void showAd(){
		AdManager.ads.adTest ("testing ads");
		// Requests the "rewardedVideo" placement from AdManager.
		AdManager.ads.ShowAd ("rewardedVideo");
	}

	public void SetAdInterval(){
		// Converts minutes to seconds; Update compares the result with
		// Constants.control.timeSinceLastAd.
		adInterval = Random.Range (adIntervalMin, adIntervalMax) * 60;
	}
}
