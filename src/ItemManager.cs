/*
 * Runs one level's session. On load it resets the shared Constants.control flags, reads the coin
 * balance from the SIS database, spawns the level's data prefab from Resources and totals the
 * enemies its spawners will produce. While the level runs, Update refreshes stars, coins and the
 * ammo display each frame, and it ends the level when player health reaches zero or no enemies
 * remain. On the first frame after that, it saves coins, stars, score and completion and builds
 * the game-over screen. Other scripts call spawnItem, ShowPrompt and UpdateScore, and the UI calls
 * the pause and scene-loading methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MadLevelManager;

/// <summary>
/// Awake looks up objects tagged "DamageImage", "LevelInfo" and "NextLevelButton" and an
/// AudioSource on this GameObject, so they must exist before it runs.
/// </summary>
public class ItemManager : MonoBehaviour {

	[Header("Does level have voxie?  If so, which one.")]
	public string VoxieName;
	public bool voxieHome;

	[Header("Is this the first level in a world?")]
	public bool firstLevel;

	[Header("Main Camera")]
	public GameObject mainCamera;

	[Header("Time between possible items")]
	public float itemTime;

	[Header("LevelData prefab - DO NOT SET")]
	public GameObject levelDataPrefab;

	[Header("Coin display variables")]
	public Text coinText;
	public Image coinImage;
	public GameObject coin;
	public GameObject coin2;
	public Text gameOverCoinsText;
	/// <summary>
	/// Difference between the live coin total and coinsStart; updated only when Update sees the
	/// total change, and added to the stored funds at game over.
	/// </summary>
	public int coinsThisLevel;
	/// <summary>
	/// Coin balance read from the database in Awake, the baseline for coinsThisLevel.
	/// </summary>
	int coinsStart;
	

	[Header("Score")]
	public int score;
	public Text scoreText;
	public Text gameOverScoreText;
	/// <summary>
	/// Points per combo step; AddScore multiplies it by the current combo count.
	/// </summary>
	public int scoreIncrement;
	public   Text comboText;

	[Header("Star variables and images")]
	public bool star1;
	public bool star2;
	public bool star3;
	/// <summary>
	/// These mirror the star flags; CheckStars copies a flag in when the two differ.
	/// </summary>
	bool star1Set;
	bool star2Set;
	bool star3Set;
	public string star1Description;
	public string star2Description;
	public string star3Description;
	public Image Star1HUD;
	public Image Star2HUD;
	public Image Star3HUD;
	public Image Star1GameOver;
	public Image Star2GameOver;
	public Image Star3GameOver;
	public Text Star1GameOverText;
	public Text Star2GameOverText;
	public Text Star3GameOverText;

	public Text Star1PauseText;
	public Text Star2PauseText;
	public Text Star3PauseText;
	public Image Star1Pause;
	public Image Star2Pause;
	public Image Star3Pause;
	public Text Star1DescText;
	public Text Star2DescText;
	public Text Star3DescText;

	[Header("Item prefabs")]
	public GameObject machineGunItem;
	public GameObject freezer;
	public GameObject smartAmmoItem;
	public GameObject firewallItem;
	public GameObject heartItem;
	public GameObject bombItem;

	[Header("Ammo display variables")]
	public Image ammoIndicatorImage;
	public Sprite ammoImage;
	public Text ammoText;
	public Sprite machineGunImage;
	public Sprite smartshotImage;
	public Slider machineGunTime;
	public Image machineGunTimeSliderImage;
	/// <summary>
	/// Seconds the machine gun has been on; reset to zero when the bar runs out.
	/// </summary>
	float machineGunCurrentTime;
	public Slider smartAmmoCount;
		public int smartAmmoQuantity;


	float machineGunDuration;
	float itemTimer;

	Animator coinImageAnim;
	Animator coinTextAnim;

	/// <summary>
	/// Last coin total Update has shown; it starts at zero, so the first frame with any coins
	/// refreshes the display and plays the bump.
	/// </summary>
	int coinsTest;

	PlayerHealth playerHealth;
	/// <summary>
	/// Cleared by spawnItem after each drop and set again by Update once itemTimer reaches
	/// itemTime.
	/// </summary>
	public bool canSpawnItem;

	Color ammoSliderColor;
	Color machineGunSliderColor;



	[Header("Spawner and enemy variables")]
	public EnemyManager[] spawners;
	public Text enemiesRemainingText;
	/// <summary>
	/// Starts as the sum of every spawner's enemiesToSpawn; reaching zero or below while health is
	/// above zero completes the level.
	/// </summary>
	public int enemiesRemaining;
	public int killCount;
	/// <summary>
	/// ShowPrompt reads this to decide whether a bomb prompt plays, and resets it to zero when it
	/// does.
	/// </summary>
	public int enemiesHitByBomb;

	[Header("Quantity of power ups collected")]
	public int bombCount;
	public int firewallCount;
	public int freezerCount;
	public int machineGunCount;
	public int smartshotCount;
	public int obstacleCount;

	public bool damaged;

	[Header("Item Prompt Variables")]
	public  GameObject prompts;
	public  Image promptImage;
	public  Sprite BearPrompt;
	public  Sprite FreezerPrompt;
	public  Sprite AirStrikePrompt;
	public  Sprite MachineGunPrompt;
	public  Sprite BombPrompt;
	public  Sprite SmartShotPrompt;
	public  Sprite FirewallPrompt;
	public Animator promptAnim;

	[Header("Pause Variables")]
	public GameObject pauseMenu;
	public   Text pauseCoinsText; 
	public   Text pauseScoreText;
	bool pauseState;

	[Header("Level Status Prompts and Variables")]
	public GameObject levelStatusText;
	public string LevelInfo;
	public  Text LevelInfoText;


	[Header("HUD Groups")]
	public GameObject ScoreGroup;
	public GameObject WeaponsAmmoGroup;
	public GameObject EnemiesRemainGroup;
	public GameObject GameOverGroup;
	public  GameObject loadingGroup;
	public GameObject nextLevelButton;
	public Image damageImage;

	[Header("Effects")]
	public GameObject fireworks;
	/// <summary>
	/// Makes the game-over block in Update run only once.
	/// </summary>
	bool gameOverSet;
	PlayerInfo levelSettings;


	[Header("Music")]
	public AudioClip gameMusic;
	public AudioClip successMusic;
	public AudioClip failMusic;
	public float musicFadeTime;
	public AudioSource audioSource;

	[Header("Gem and tip objects")]
	public Text tipText;
	public Text tipTitle;
	public GameObject gemButton;

	public TutorialScreen tutManager;

	void Awake () {
		// Load runs before the flags are reset, so loaded state cannot leave a previous level's
		// gameOver or levelComplete set.
		Constants.control.Load();

		Constants.control.levelComplete = false;
		Constants.control.gameOver = false;
		Constants.control.killCount = 0;
		Constants.control.enemyCount = 0;

		gemButton.SetActive(false);



		damageImage = GameObject.FindGameObjectWithTag ("DamageImage").GetComponent <Image>();

		// The database balance overwrites any coin count held in Constants.control.
		Constants.control.coins =SIS.DBManager.GetFunds("Coins");

		coinsStart = Constants.control.coins;
		print ("coinsStart = " + coinsStart.ToString());

		// Spaces become underscores, so a level named "Zombie Level 4" matches the check below and
		// loads the Resources prefab named "Zombie_Level_4".
		string theLevel = MadLevel.currentLevelName.Replace (" ", "_");

		// Grants one bear only while hasBear is false; the flag blocks a second grant until
		// ShowBear clears it and takes the bear back.
		if (theLevel == "Zombie_Level_4" && Constants.control.hasBear == false) {
			Constants.control.hasBear = true;
			int numBears = SIS.DBManager.GetPlayerData("bear").AsInt;
			SIS.DBManager.SetPlayerData("bear", new SimpleJSON.JSONData(numBears +1));
		}

		levelDataPrefab = Instantiate(Resources.Load (theLevel, typeof(GameObject))) as GameObject;

		audioSource = GetComponent<AudioSource>();
		// HUD groups stay invisible until StartIntro calls TurnOnHUD.
		ScoreGroup.GetComponent<CanvasGroup> ().alpha = 0f;
		WeaponsAmmoGroup.GetComponent<CanvasGroup> ().alpha = 0f;
		EnemiesRemainGroup.GetComponent<CanvasGroup> ().alpha = 0f;
		
		coinImageAnim = coinImage.GetComponent<Animator>();
		coinTextAnim = coinText.GetComponent<Animator>();





		scoreText.text = score.ToString();
		pauseScoreText.text = score.ToString();



		machineGunDuration = Constants.control.machineGunDuration;
		machineGunTimeSliderImage.color = Color.green;

		levelSettings = GameObject.FindGameObjectWithTag ("LevelInfo").GetComponent <PlayerInfo>();
		playerHealth = levelSettings.playerHealthHolder.GetComponent <PlayerHealth> ();

		machineGunSliderColor = new Color32 (0, 181, 255, 255);
		ammoSliderColor = new Color32 (255, 195, 0, 255);

		// The sum is added to the field's inspector value rather than assigned. Example: spawners
		// with enemiesToSpawn of 5 and 7 add 12.
		foreach (EnemyManager spawner in spawners) {
			enemiesRemaining =enemiesRemaining + spawner.enemiesToSpawn;
		}

		enemiesRemainingText.text = enemiesRemaining.ToString();

		promptAnim = prompts.GetComponent <Animator>();
		Constants.control.comboCount = 0;
		comboText.text = string.Empty;

		// Turns literal backslash-n pairs typed into the inspector string into real line breaks.
		LevelInfo = LevelInfo.Replace ("\\n", "\n");
		LevelInfoText.text = LevelInfo;

		nextLevelButton = GameObject.FindGameObjectWithTag ("NextLevelButton");

		GameOverGroup.SetActive (false);
		loadingGroup.SetActive (false);

		coinText.text = Constants.control.coins.ToString("n0");
		// StartMusic then ramps this clip's volume up from zero.
		audioSource.clip = gameMusic;
		audioSource.Play ();
		StartMusic ();
		CheckStars ();
	}

	void StartMusic(){
		StartCoroutine (fadeMusicIn ());
	}

	void EndMusic(AudioClip whichClip){
		// A second AudioSource lets both clips play during the fade. It copies its mixer group
		// from audioSource, so it must be created before CrossFadeMusic destroys that source.
		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		newSource.clip = whichClip;
		newSource.loop = true;
		newSource.volume = 0f;

		newSource.outputAudioMixerGroup = audioSource.outputAudioMixerGroup;
		newSource.Play();
		
		StartCoroutine (CrossFadeMusic(newSource));
	}

	/// <summary>
	/// Ramps newSource up and the original source down over musicFadeTime seconds, then removes the
	/// original component. Example with musicFadeTime 2: at t = 0.5 the new clip is at 0.25 volume
	/// and the old one at 0.75. A musicFadeTime of zero skips the loop and swaps at once.
	/// </summary>
	IEnumerator CrossFadeMusic(AudioSource newSource){
		print ("starting crossfade");
		float t = 0;
		while (t < musicFadeTime) {
			newSource.volume = Mathf.Lerp (0f, 1f, t/musicFadeTime);
			audioSource.volume = Mathf.Lerp (1f, 0f, t/musicFadeTime);
			t += Time.deltaTime;
			yield return null;
		}
		newSource.volume = 1f;
		Destroy (audioSource);
	}

	/// <summary>
	/// Fades the game music in over twice musicFadeTime; with musicFadeTime 1 it reaches half
	/// volume after one second.
	/// </summary>
	IEnumerator fadeMusicIn(){
		float t = 0;
		while (t < 2*musicFadeTime) {
			audioSource.volume = Mathf.Lerp (0f, 1f, t/(2*musicFadeTime));
			t += Time.deltaTime;
			yield return null;
		}
		audioSource.volume = 1f;
	}




	/// <summary>
	/// Clears both end-of-level flags, saves them, then reloads so Constants.control matches what
	/// was written.
	/// </summary>
	void SetLevelOptions(){
		Constants.control.gameOver = false;
		Constants.control.levelComplete = false;

		Constants.control.Save ();
		Constants.control.Load ();
	}

	/// <summary>
	/// In the first level of a world, the game is paused and the camera animator gets a trigger
	/// named after the current world's group, with "(default)" mapped to "Zombie". Otherwise the
	/// intro starts at once.
	/// </summary>
	void OnLevelWasLoaded (int level){

		if (firstLevel == true) {
			print ("first level pause");
			Constants.control.paused = true;
            if (Constants.control.groupNames[Constants.control.currentWorld] == "(default)")
            {
                mainCamera.GetComponent<Animator>().SetTrigger("Zombie");
            } else {
            mainCamera.GetComponent<Animator> ().SetTrigger (Constants.control.groupNames [Constants.control.currentWorld]);
            }
		} else {
			StartIntro();
		}
	}

	/// <summary>
	/// Shows the bear prompt and takes back one bear from the player data, clearing hasBear so
	/// Awake can grant it again on a later visit to that level.
	/// </summary>
	public void ShowBear(){
		print ("!!! Showing Bear!!");
		ShowPrompt ("Bear");
		int numBears = SIS.DBManager.GetPlayerData("bear").AsInt;
		SIS.DBManager.SetPlayerData("bear", new SimpleJSON.JSONData(numBears - 1));
		Constants.control.hasBear = false;


	}
	public void StartIntro () {
		levelStatusText.GetComponent<Animator>().SetTrigger("Begin");
		TurnOnHUD();
		SetLevelOptions ();
		// Gives the level a stored "tutorial" value of false when none exists, so the read below
		// has a defined value; Update sets it to true once the level is completed.
		if (!MadLevelProfile.IsLevelPropertySet (MadLevel.currentLevelName, "tutorial")) {
			MadLevelProfile.SetLevelBoolean (MadLevel.currentLevelName, "tutorial", false);
		}
		// The tutorial runs only in the "(default)" world with a TutorialScreen assigned; once the
		// level has been completed, the arrow is hidden and the component disabled instead.
		if (tutManager != null && Constants.control.groupNames[Constants.control.currentWorld] == "(default)") {
			Debug.Log ("Starting tutorial");
			if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "tutorial") == false) {
				// Delayed two seconds, after the intro trigger above.
				Invoke ("StartTutorial", 2f);
			} else {
				Vector3 tutScreenLoc = new Vector3 (100f, 0f, 0f);
				tutManager.arrow.SetActive(false);
				tutManager.enabled = false;
			}
		}

	}

	public void TurnOnHUD(){
		ScoreGroup.GetComponent<CanvasGroup> ().alpha = 1f;
		WeaponsAmmoGroup.GetComponent<CanvasGroup> ().alpha = 1f;
		EnemiesRemainGroup.GetComponent<CanvasGroup> ().alpha = 1f;
	}

	public void StartTutorial(){
		tutManager.StartTutorial();
	}

	/// <summary>
	/// Stars only move from false to true here. A stored star turns its flag on, but a false stored
	/// value leaves alone a flag that other scripts set during play. Each flag then sets its HUD
	/// star to alpha 1 or 0.4 and its game-over star to white or gray.
	/// </summary>
	public void CheckStars(){

		if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_1")) {
			star1 = true;
		}
		
		if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_2")) {
			star2 = true;
		}
		
		if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_3")) {
			star3 = true;
		}

		if (star1  != star1Set) {
			star1Set = star1;
		}
		
		if (star1 == true) {
			
			Star1HUD.GetComponent<CanvasGroup> ().alpha = 1f;
			Star1GameOver.color = Color.white;
			
		} else {
			
			Star1HUD.GetComponent<CanvasGroup> ().alpha = .4f;
			Star1GameOver.color = Color.gray;
		}
		
		if (star2 != star2Set) {
			star2Set = star2;
		}
		
		if (star2 == true) {
			Star2HUD.GetComponent<CanvasGroup> ().alpha = 1f;
			Star2GameOver.color = Color.white;
		} else {
			Star2HUD.GetComponent<CanvasGroup> ().alpha = .4f;
			Star2GameOver.color = Color.gray;
		}
		
		if (star3 != star3Set) {
			print ("star3 set to true");
			star3Set = star3;
		}
		
		if (star3 == true) {
			Star3HUD.GetComponent<CanvasGroup> ().alpha = 1f;
			Star3GameOver.color = Color.white;
		} else {
			Star3HUD.GetComponent<CanvasGroup> ().alpha = .4f;
			Star3GameOver.color = Color.gray;
		}

	}

	void Update () {
		if (Constants.control.gameOver == false) {

			// Runs every frame while playing, so a star earned this session lights up on the HUD
			// at once.
			CheckStars ();




			// Example: with itemTime 5, a drop clears canSpawnItem and the timer counts up; five
			// seconds later spawning reopens.
			if (canSpawnItem == false) {
				itemTimer = itemTimer+Time.deltaTime;
				if (itemTimer >= itemTime) {
					itemTimer = 0;
					canSpawnItem = true;
				}
			}
			
			if (coinsTest != Constants.control.coins) {
				coinsTest = Constants.control.coins;
				coinsThisLevel = Constants.control.coins-coinsStart;

				coinText.text = Constants.control.coins.ToString("n0");
				coinImageAnim.SetTrigger("Bump");
				coinTextAnim.SetTrigger("Bump");
			}
			
			// Health is checked first, so if the last enemy dies on the frame health reaches zero,
			// the level counts as failed.
			if (playerHealth.currentHealth <=0)
            {
				Constants.control.gameOver = true;
				Constants.control.levelComplete =false;
			}
            else if (enemiesRemaining <=0)
            {
				Constants.control.gameOver = true;
				Constants.control.levelComplete =true;
			}

			// The machine gun takes priority over smart shot; only one ammo display is drawn.
			if (Constants.control.machineGunOn ==true) {
				ammoIndicatorImage.overrideSprite = machineGunImage;
				levelSettings.player.GetComponent <PlayerAim>().machineGun = true;
				machineGunCurrentTime = machineGunCurrentTime+Time.deltaTime;
				machineGunTime.maxValue = 1;
				machineGunTime.GetComponent<CanvasGroup> ().alpha = 1f;
				
				// Fraction of time left. Example: duration 10 with 7.5 s elapsed gives 0.25, which
				// turns the bar red and shows UNLIMITED: 2, since the cast truncates 2.5.
				float scaleValue = (1f - machineGunCurrentTime / machineGunDuration);
				

				
				machineGunTime.value = scaleValue;
				ammoText.color = Color.white;
				ammoText.text = "UNLIMITED: " +((int)(machineGunDuration - machineGunCurrentTime)).ToString();
				
				// At zero or below the mode ends, the normal ammo sprite returns and the timer
				// resets for the next pickup.
				if (scaleValue <=0)
                {

					ammoIndicatorImage.overrideSprite = ammoImage;
					Constants.control.machineGunOn = false;
					levelSettings.player.GetComponent <PlayerAim> ().UpdateAmmo ();
					machineGunCurrentTime =0;
					print ("turning off maching gun");
				} else if (scaleValue <=0.25f)
                {
					machineGunTimeSliderImage.color = Color.red;
				} else if (scaleValue <=0.5f){
					machineGunTimeSliderImage.color = Color.yellow;
				}
                else
                {
					machineGunTimeSliderImage.color = machineGunSliderColor;
				}
			}else if (Constants.control.smartShotOn == true)
            {
				
				
				ammoText.color = Color.white;
				// The slider's maximum comes from Constants.control.smartAmmoQuantity, while its
				// value comes from this component's own count.
				if (smartAmmoQuantity >0)
                {
					ammoIndicatorImage.overrideSprite = smartshotImage;
					smartAmmoCount.value = smartAmmoQuantity;
					
					levelSettings.player.GetComponent <PlayerAim>().smartShotEnabled = true;
					
					
					
					smartAmmoCount.maxValue = Constants.control.smartAmmoQuantity;

					ammoText.text = "SMART " + smartAmmoQuantity.ToString();		
					print ("smartAmmoQuantity = " + smartAmmoQuantity.ToString());
					
					smartAmmoCount.GetComponent<CanvasGroup> ().alpha = 1f;
					machineGunTimeSliderImage.color = machineGunSliderColor;
				}else{
					// Once the count runs out, smart shot is switched off and the player's ammo is
					// refilled to fullAmmo.
					ammoIndicatorImage.overrideSprite = ammoImage;
					Constants.control.smartShotOn = false;
					levelSettings.player.GetComponent <PlayerAim> ().ammo = levelSettings.player.GetComponent <PlayerAim> ().fullAmmo;
					levelSettings.player.GetComponent <PlayerAim> ().UpdateAmmo();
				}
			}else{
				// With no power-up active, the timer bar and the ammo text are made transparent.
				ammoIndicatorImage.overrideSprite = ammoImage;
				machineGunTimeSliderImage.color = ammoSliderColor;
				machineGunTimeSliderImage.color = Color.clear;
				ammoText.color = Color.clear;
			}
		}
        else
        {
			// Runs on the first frame after gameOver becomes true.
			if (!gameOverSet) {
				gameOverSet = true;
				WeaponsAmmoGroup.SetActive (false);
				EnemiesRemainGroup.SetActive (false);
				ScoreGroup.SetActive(false);
				GameOverGroup.SetActive (true);
                // Prompt canvases stop catching clicks, and the game-over canvas is sorted to
                // order 1 and made clickable, so its buttons receive input.
                prompts.GetComponent<CanvasGroup>().blocksRaycasts = false;
                prompts.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
				GameOverGroup.transform.parent.GetComponent<Canvas>().sortingOrder = 1;
				GameOverGroup.GetComponent<CanvasGroup>().blocksRaycasts = true;
				prompts.SetActive (false);
                // The stored best is read before the save further down, so the message compares
                // against the previous best.
                if (score > MadLevelProfile.GetLevelInteger(MadLevel.currentLevelName, "score"))
                {
                    gameOverScoreText.text = "NEW HIGH SCORE: " + score.ToString("n0");
                }
                else
                {
                    gameOverScoreText.text = "SCORE: " + score.ToString("n0");
                }
				gameOverCoinsText.text  =coinText.text;
				Star1GameOverText.text = star1Description;
				Star2GameOverText.text = star2Description;
				Star3GameOverText.text = star3Description;
				print ("coinsStart = " + coinsStart.ToString());
				print ("coinsThisLevel = " + coinsThisLevel.ToString());
				print ("s1" + star1.ToString());
				print ("s2" + star2.ToString());
				print ("s3" + star3.ToString());
				// Adds this level's earnings to the balance the database holds now. Example: 100
				// at start and 130 now gives coinsThisLevel 30, so a stored 100 becomes 130.
				int coins = SIS.DBManager.GetFunds("Coins");

				SIS.DBManager.SetFunds("Coins", coins + coinsThisLevel);
				CheckStars();

				// On completion the tutorial is marked done, fireworks play, the success music
				// crossfades in, and new stars, completion and score are written to the level
				// profile.
				if (Constants.control.levelComplete == true) {

					if (tutManager != null && Constants.control.groupNames[Constants.control.currentWorld] == "(default)") {
                        if (MadLevelProfile.GetLevelBoolean(MadLevel.currentLevelName, "tutorial") == false)
                        {
                            MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName, "tutorial", true);
                        }
                    }


					levelStatusText.GetComponent<Animator>().SetTrigger("Complete");
					GameObject fireworkObject = Instantiate (fireworks, new Vector3(0f, 0f, 1f), Quaternion.identity) as GameObject;
					fireworkObject.GetComponent <ParticleSystem>().Play ();
					EndMusic (successMusic);
					

					// Only stars not yet stored are written; stored stars are never cleared.
					if (star1 == true) {
						if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_1") == false) {
							SetLevelStar ("star_1");
						}
					}
					
					if (star2 == true) {
						if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_2") == false) {
							SetLevelStar ("star_2");
						}
					}
					
					if (star3 == true) {
						if (MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_3") == false) {
							SetLevelStar ("star_3");
						}
					}

					
					MadLevelProfile.SetCompleted (MadLevel.currentLevelName, true);
                    // The score is saved when none exists or when it beats the stored best.
                    if (!MadLevelProfile.IsLevelPropertySet(MadLevel.currentLevelName, "score"))
                    {
                        MadLevelProfile.SetLevelInteger(MadLevel.currentLevelName, "score", score);
                    } else if (score > MadLevelProfile.GetLevelInteger(MadLevel.currentLevelName, "score"))
                    {
                        MadLevelProfile.SetLevelInteger (MadLevel.currentLevelName, "score", score);
					}

                    // Each listed voxie writes its own fixed number to the "level" player data;
                    // other names write nothing.
                    if(voxieHome == true && VoxieName != null)
                    {
                        switch(VoxieName)
                        {
                            case "VoxBunny":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(1));
                                break;
                            case "VoxParrot":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(2));
                                break;
                            case "VoxPanda":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(4));
                                break;
                            case "VoxAstro":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(5));
                                break;
                            case "VoxBot":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(6));
                                break;
                            case "VoxMallard":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(7));
                                break;
                            case "VoxMime":
                                SIS.DBManager.SetPlayerData("level", new SimpleJSON.JSONData(8));
                                break;
                        }
                    }

				} else {
					// On failure the player's fire particle effect plays and the fail music
					// crossfades in.
					levelStatusText.GetComponent<Animator>().SetTrigger("Failed");
					levelSettings.player.GetComponent <PlayerAim>().PlayerFire.GetComponent <ParticleSystem>().Play ();
					EndMusic (failMusic);
				}
				// The next-level button is hidden when the group has no next level, or when the
				// level failed and the next one is still locked.
				bool hasNext = MadLevel.HasNextInGroup (MadLevel.Type.Level);
				print ("hasNext = " + hasNext.ToString ());
				if (hasNext == true) {
					print ("starting next level button logic");
					string nextLevelName = MadLevel.GetNextLevelName ();
					bool isnextlevelLocked = MadLevelProfile.IsLocked (nextLevelName);

					if (Constants.control.levelComplete == true) {
					} else if (isnextlevelLocked == true) {
						HideNextLevelButton ();
					}
					
					print ("isnextlevelLocked = " + isnextlevelLocked.ToString ());
				} else if (hasNext == false) {
					print ("not showing next level button");
					HideNextLevelButton ();
				}


				// Once timeSinceLastAd reaches 240 and isAmazon is false, the tip area offers a
				// rewarded video through gemButton and the counter resets; otherwise a tip is
				// shown.
				if (Constants.control.timeSinceLastAd >= 240 && !Constants.control.isAmazon) {
					tipText.text = "Watch a video to get 5 gems!";
					tipTitle.text = "FREE GEMS!";
					gemButton.SetActive (true);
					Constants.control.timeSinceLastAd = 0;
				} else {
					tipText.transform.gameObject.GetComponent<Tips>().SetTip();
				}

				// The game-over panel animates in two seconds later, after the status animation
				// has started.
				Invoke ("ShowGameOver", 2f);
					
			}
		}
	}


	/// <summary>
	/// Disables the button through its NextLevelButton component instead of deactivating the
	/// object.
	/// </summary>
	void HideNextLevelButton(){
		print("hiding next level button");
		nextLevelButton.GetComponent<NextLevelButton> ().DisableButton ();
	}
	
	/// <summary>
	/// Writes true under the given star key for the current level.
	/// </summary>
	void SetLevelStar (string name) {
		MadLevelProfile.SetLevelBoolean (MadLevel.currentLevelName, name, true);
	}

	public void ShowGameOver () {
		GameOverGroup.GetComponent<Animator>().SetTrigger("Show");
	}

	/// <summary>
	/// Only "Bomb" is recognised; any other name spawns nothing. Items are placed at height 0.5 at
	/// the given x and z.
	/// </summary>
	public void forceItemSpawn(Vector3 where, string whichItem)
    {

        switch (whichItem)
        {
            case "Bomb":
				Instantiate(bombItem, new Vector3(where.x, 0.5f, where.z), Quaternion.identity);
                break;
        }
	}
	
	/// <summary>
	/// Drops something two times in three: Random.Range(0,3) returns 0, 1 or 2, and only 0 drops
	/// nothing. With fewer than two enemies left, nothing drops.
	/// </summary>
	public void spawnItem (Vector3 where) {
		int random = Random.Range (0,3);
		if (enemiesRemaining <2) {
			random = 0;
		}
		if (random > 0) {

			// A roll of 0 to 15 picks the item: 0-4 coin, 5-6 machine gun, 7-8 smart shot, 9-10
			// freezer, 11-12 heart, 13-14 bomb, 15 firewall. Example: a roll of 9 gives the
			// freezer if freezerAvailable, else a coin.
			int randomItemTotal = Random.Range (0,16);
			GameObject whichItem;
			// A coin is forced while a weapon power-up is active or its pickup is on screen, and
			// during the itemTime cooldown.
			if (Constants.control.machineGunOn == true || Constants.control.machineGunItemOnscreen == true || Constants.control.smartShotOn == true ||Constants.control.smartShotItemOnscreen == true || canSpawnItem == false) {

				whichItem = coin;
			} else if (randomItemTotal <= 4) {

				whichItem = coin;
			} else if (randomItemTotal <= 6) {

				if (Constants.control.machineGunAvailable) {
					whichItem = machineGunItem;
				} else {
					whichItem = coin;
				}
			} else if (randomItemTotal <= 8) {

				if (Constants.control.smartShotAvailable) {
					whichItem = smartAmmoItem;
				} else {
					whichItem = coin;
				}
			} else if (randomItemTotal <= 10) {

				if (Constants.control.freezerAvailable) {
					whichItem = freezer;
				} else {
					whichItem = coin;
				}
			} else if (randomItemTotal <= 12) {

				// A heart is offered only when the player is below Constants.control.PlayerHealth
				// and no heart is already on screen.
				if (playerHealth.currentHealth < Constants.control.PlayerHealth && !Constants.control.heartOnscreen) {
					if (Constants.control.heartAvailable) {
						whichItem = heartItem;
					} else {
						whichItem = coin;
					}
				} else {
					whichItem = coin;
				}
            } else if (randomItemTotal <=14)
            {
				// Bombs have no availability or on-screen check.
				print ("spawningBomb");
				whichItem = bombItem;

            } else if (Constants.control.firewallItemOnscreen || Constants.control.firewallOn) {

				whichItem = coin;
			} else if (Constants.control.firewallAvailable) {

				whichItem = firewallItem;
			} else {

				whichItem = coin;
			}

			//We do this because although the coin doubler allows coins to be thrown off, I wanted those special coins to look different
			//than regular coins.
			if (whichItem == coin && Constants.control.coinDoubler == 2)
            {
				whichItem = coin2;
            }


			// The cooldown restarts after every drop, coins included.
			Instantiate(whichItem, new Vector3(where.x, 0.5f, where.z), Quaternion.identity);
			canSpawnItem = false;
		}
	}

	/// <summary>
	/// Sets the prompt sprite and counts collected power-ups; "Bear" and "AirStrike" change only
	/// the sprite, and an unknown name keeps the last sprite. A bomb prompt plays only when
	/// enemiesHitByBomb is above zero, and the count then resets, so each bomb is judged on its own
	/// hits.
	/// </summary>
	public void ShowPrompt(string whichPrompt)
    {
		print ("showing " + whichPrompt + " prompt");
		switch (whichPrompt) {
		case "Bear":
			promptImage.overrideSprite = BearPrompt;
			break;
		case "Bomb":
				promptImage.overrideSprite = BombPrompt;
				bombCount ++;
				break;
		case "AirStrike":
				promptImage.overrideSprite = AirStrikePrompt;
				break;
		case "SmartShot":
				promptImage.overrideSprite = SmartShotPrompt;
				smartshotCount ++;
				break;
		case "MachineGun":
				promptImage.overrideSprite = MachineGunPrompt;
				machineGunCount ++;
				break;
		case "Freezer":
				promptImage.overrideSprite = FreezerPrompt;
				freezerCount ++;
                break;
		case "Firewall":
				promptImage.overrideSprite = FirewallPrompt;
				firewallCount ++;
				break;
		}
		if (whichPrompt == "Bomb" &&  enemiesHitByBomb > 0) {
			enemiesHitByBomb = 0;
			promptAnim.SetTrigger ("Show");
		} else if (whichPrompt == "Bomb" && enemiesHitByBomb == 0) {
			print ("do not show voxplosion");
		} else {
			promptAnim.SetTrigger ("Show");
		}
	}
	

	/// <summary>
	/// Copies the live coin and score text and the star states into the pause menu and plays its
	/// MoveIn animation. Constants.control.paused is set through a zero-delay Invoke of
	/// setPauseState rather than directly.
	/// </summary>
	public void PauseGame () {
        
		pauseMenu.SetActive (true);
		
		pauseCoinsText.text = coinText.text;
		pauseScoreText.text = scoreText.text;
	
		Star1PauseText.text = star1Description;
		Star2PauseText.text = star2Description;
		Star3PauseText.text = star3Description;


		if (star1 == true) {
			Star1Pause.color = Color.white;
		} else {
			Star1Pause.color = Color.gray;
		}
		
		if (star2 == true) {
			Star2Pause.color = Color.white;
		} else {
			Star2Pause.color = Color.gray;
		}
		
		if (star3 == true) {
			Star3Pause.color = Color.white;
		} else {
			Star3Pause.color = Color.gray;
		}

		pauseMenu.GetComponent<Animator> ().SetTrigger ("MoveIn");
		pauseState = true;
		Invoke ("setPauseState", 0f);

	}
	
	/// <summary>
	/// Plays MoveOut and deactivates the menu 3.5 seconds later, giving the animation time to
	/// finish.
	/// </summary>
	public void UnPauseGame () {
		pauseMenu.GetComponent<Animator> ().SetTrigger ("MoveOut");
		pauseState = false;
		Invoke ("HidePauseMenu", 3.5f);
	}
	
	/// <summary>
	/// Copies pauseState into the shared paused flag.
	/// </summary>
	void setPauseState () {
		Constants.control.paused = pauseState;
	}
	
	public void HidePauseMenu () {
        
		print ("Hide pause menu called");
		pauseMenu.SetActive (false);
	}
	
	/// <summary>
	/// Plays the score bump and adds the points 0.1 seconds later, so AddScore reads the combo
	/// count at that moment.
	/// </summary>
	public void UpdateScore () {
		scoreText.GetComponent <Animator>().SetTrigger ("Bump");
		Invoke ("AddScore", 0.1f);
	}

	void AddScore () {
		// Example: scoreIncrement 10 with combo 3 adds 30; a combo of 0 adds nothing.
		score = score + scoreIncrement * Constants.control.comboCount ;
		scoreText.text = score.ToString();
		pauseScoreText.text = "SCORE: " + score.ToString();
		UpdateCombo();
	}
	
	public void UpdateCombo () {
		// The combo label appears only from a combo of 2 upward.
		if (Constants.control.comboCount > 1) {
			comboText.text = "COMBO X " + Constants.control.comboCount.ToString();
		} else {
			comboText.text = string.Empty;
		}
	}

	/// <summary>
	/// Calls the AdManager test hook, then requests the "rewardedVideo" placement.
	/// </summary>
	public void showAd () {
	
		AdManager.ads.adTest ("testing ads");
			AdManager.ads.ShowAd("rewardedVideo");
	}


	/// <summary>
	/// Clears pause, saves shared state, hides the HUD and pause menu behind the loading group,
	/// then loads the "Level Select" scene.
	/// </summary>
	public  void LoadMenu ()
    {
        if (Constants.control.paused == true)
        {
            Constants.control.paused = false;
        }


        Constants.control.Save ();
		ScoreGroup.SetActive (false);
		EnemiesRemainGroup.SetActive (false);
		WeaponsAmmoGroup.SetActive (false);
		pauseMenu.SetActive (false);
		levelStatusText.SetActive (false);
		loadingGroup.SetActive (true);
		MadLevel.LoadLevelByName ("Level Select");
	}

	/// <summary>
	/// Clears levelComplete and saves before reloading the current level; TryAgain does the same.
	/// </summary>
	public void ReloadLevel () {
		Constants.control.levelComplete =false;
		Constants.control.Save ();
		levelStatusText.SetActive (false);
		loadingGroup.SetActive (true);
		MadLevel.ReloadCurrent();
	}

	public  void TryAgain ()
    {
		Constants.control.levelComplete =false;
		Constants.control.Save ();
		levelStatusText.SetActive (false);
		loadingGroup.SetActive (true);
		MadLevel.ReloadCurrent();
	}
	 
	/// <summary>
	/// Saves, swaps the game-over panel for the loading group and loads the next level in
	/// MadLevel's order.
	/// </summary>
	public void LoadNextLevel () {
		Constants.control.Save ();
		levelStatusText.SetActive (false);
		GameOverGroup.SetActive (false);
		loadingGroup.SetActive (true);
		MadLevel.LoadNext();
	}
}
