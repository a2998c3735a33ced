using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class Constants : MonoBehaviour {

	public static Constants control;

    [Header("Reset Player Constants")]
    public bool deleteInfo;

	//Perk/power ups and variables
	[Header ("Is there a bear?")]
    public bool hasBear;

	[Header ("Player and Health Holder for game levels")]
    public GameObject playerHealthHolder; //Holds the player object and the health bar - this is locked between levels and menus
    public GameObject player;

	[Header ("Game Paused")]
	public bool paused;

	[Header ("Game Over Conditions")]
	public bool gameOver; //When player health is 0 this is set to on
	public bool levelComplete; //When all enemies have been killed this is set to on

	[Header ("Bomb Settings")]
	public int BombDamage;
	public float BombBlastRadius;
    [Header ("Ammo Settings")]
	public int shotDamage; //Damage taken when shot per second
	public int FullAmmo; //ammo capacity

	[Header ("Power-up Settings")]
    //Power up triggers "Constants control" throughout the game
	public bool machineGunAvailable;
	public bool smartShotAvailable;
	public bool freezerAvailable;
	public bool firewallAvailable;
    public bool heartAvailable;

    //Power ups - these previously were to be purchased
    public float machineGunDuration;
    public int smartAmmoQuantity;
    public float FreezeTime;
    public int firewallHealth;
    public int heartValue;

    [Header("Player Settings")]
    public int PlayerHealth;
	public string PlayerCannon;
	public string PlayerVoxie;

    //Achievements
    [Header ("Voxie Bonus settings - do not change")]
    public int ammoBonus;
    public int healthBonus;
    public int damageBonus;

    [Header("Sound Controls")]
    public bool soundOn = true;
    public bool musicOn = true;

	//In Game Variables
    [Header ("In game variables")]
    public int enemyCount;
	public int coinDoubler = 1;
	public int enemyTotal; //Corresponds to the total number of enemies in a level
	public int killCount; //Total number of enemies killed in whole game
	public int coins; //Coins collected for purchasing
	public int gems; //Gems collected for purchasing
	public int friendliesSaved; //Friendlies saved during the game
	public int friendliesOnscreen; //Ensures there is only one run away friend onscreen at a time
	public int[] LevelEnemiesTotals; //The total number of enemies for each level - set within each level

	/// <summary>
	/// These are triggered to be true when picked up
	/// </summary>
	public bool machineGunOn; //When the machine gun powerup is onscreen this is activated or deactivated
	public bool smartShotOn; //When the smart shot powerup is onscreen this is activated or deactivated

	public bool machineGunItemOnscreen;
	public bool smartShotItemOnscreen;
	public bool firewallItemOnscreen;
	public bool heartOnscreen;

    public bool firewallOn; //Triggered whenever the firewall powerup is initial triggered and remains on until either the player or the bullets have penetrated all pips
	public bool friendlyOnscreen; //Triggered whenever a run away enemy is on screen - It is set to false when the enemy is killed or the screen
	//Menu navigation destination buttons
	public string menuDesination; //Where to go when the button is pressed (menu, help, play level)
	public int currentWorld; //Refreshed at each level and searched for in the constants
	public int currentLevel; //Refreshed at each level
	public int[] worldsLockedStars; //Stars needed to unlock each world - set in inspector for each world
	public int starsEarned;
	//World and sub menu information
	public bool[] worldLocked; //Is it available to be played - set in inspector at each world, but constantly referenced in Constants
	public bool[] stars; //Are stars earned for all
	public string[] WorldTitles; //Name of each world/level locked
	public string[] groupNames; //The names of each cargoContainer in the main menu - assigned in the inspector
	//Combo counter resides here
	public int comboCount;
	public List<string> unlockedVoxies;

	//Advertising Timer
	public float timeSinceLastAd;

	public bool isAmazon;

	/// <summary>
	/// Only the first instance becomes control and survives scene loads. Later copies are
	/// destroyed and return before Load, so they neither read nor rewrite the save.
	/// </summary>
	void Awake () {
		//Keeps this script on no matter which scene we are in
		if (control == null) {
			DontDestroyOnLoad (gameObject);
			control = this;
		} else if (control != null) {
			Destroy (gameObject);
			return;
		}
		//Next call both Load and Save Constants
		Load();
	}

	void Update () {
        // Time.deltaTime is scaled, so this timer stops while paused (timeScale 0).
        timeSinceLastAd += Time.deltaTime;

        // This only ever clears friendlyOnscreen. Setting it true is left to whoever raises
        // friendliesOnscreen.
        if (friendliesOnscreen <= 0) {
			friendlyOnscreen = false;
		}

		// Time.timeScale is rewritten every frame from paused, so a value set elsewhere lasts one
		// frame at most. Pause and resume through paused.
		if (paused) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Only the fields copied here persist. Everything else, such as hasBear, enemyCount and
	/// worldsLockedStars, starts each launch from its inspector value. Any field added here needs a
	/// matching line in Load.
	/// </summary>
	public void Save () {
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create replaces any existing save, so each call writes a full snapshot.
		FileStream file = File.Create (Application.persistentDataPath + "/playerInfo.dat");
		PlayerData data = new PlayerData ();
		data.playerVoxie = PlayerVoxie;
        data.playerCannon = PlayerCannon;
        data.soundOn = soundOn;
		data.musicOn = musicOn;
		data.BombDamage = BombDamage;
		data.shotDamage = shotDamage;
		data.BombBlastRadius = BombBlastRadius;
		data.FreezeTime = FreezeTime;
		data.PlayerHealth = PlayerHealth;
		data.FullAmmo = FullAmmo;
		data.killCount = killCount;
		data.coins = coins;
		data.gems = gems;
		data.machineGunDuration = machineGunDuration;
		data.smartAmmoQuantity = smartAmmoQuantity;
		data.firewallHealth = firewallHealth;
		data.stars = stars;
		data.machineGunAvailable = machineGunAvailable;
		data.smartShotAvailable = smartShotAvailable;
		data.freezerAvailable = freezerAvailable;
		data.firewallAvailable = firewallAvailable;
        data.heartAvailable = heartAvailable;
		data.coinDoubler = coinDoubler;
        data.heartValue = heartValue;
        data.starsEarned = starsEarned;
		data.menuDestination = menuDesination;
		data.currentWorld = currentWorld;
		data.currentLevel = currentLevel;
        data.healthBonus = healthBonus;
        data.ammoBonus = ammoBonus;
        data.damageBonus = damageBonus;
        data.worldLocked = worldLocked;
		data.WorldTitles = WorldTitles;
		data.groupNames = groupNames;
		data.unlockedVoxies = unlockedVoxies;

		bf.Serialize (file, data);
		file.Close ();

	}

	/// <summary>
	/// Called from Awake. With no save file present, the current inspector values are written out
	/// as the first save.
	/// </summary>
	public void Load() {
		if (File.Exists (Application.persistentDataPath + "/playerInfo.dat")) {
            // Editor reset: the old file is dropped and rewritten from inspector values. The flag
            // is cleared first so Save and later loads keep the data.
            if (deleteInfo) {
                File.Delete(Application.persistentDataPath + "/playerInfo.dat");
                deleteInfo = false;
                Save();
            } else {
                BinaryFormatter bf = new BinaryFormatter();
                // Without this binder, the file could name any type to be built during
                // deserialization.
                bf.Binder = new PlayerDataBinder();
                FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
                // A SerializationException from the binder leaves this method before any field
                // below is assigned.
                PlayerData data;
                try {
                    data = (PlayerData)bf.Deserialize(file);
                } finally {
                    file.Close();
                }
                print("data:" + data);
                // These assignments must mirror Save field for field. A field left out here keeps
                // its inspector value even though it was saved.
                soundOn = data.soundOn;
                musicOn = data.musicOn;
                PlayerVoxie = data.playerVoxie;
                PlayerCannon = data.playerCannon;
                BombDamage = data.BombDamage;
                shotDamage = data.shotDamage;
                BombBlastRadius = data.BombBlastRadius;
                FreezeTime = data.FreezeTime;
                PlayerHealth = data.PlayerHealth;
                FullAmmo = data.FullAmmo;
                killCount = data.killCount;
                coins = data.coins;
                gems = data.gems;
                machineGunDuration = data.machineGunDuration;
                smartAmmoQuantity = data.smartAmmoQuantity;
                firewallHealth = data.firewallHealth;
                stars = data.stars;
                starsEarned = data.starsEarned;
                machineGunAvailable = data.machineGunAvailable;
                smartShotAvailable = data.smartShotAvailable;
                freezerAvailable = data.freezerAvailable;
                firewallAvailable = data.firewallAvailable;
                heartAvailable = data.heartAvailable;
                coinDoubler = data.coinDoubler;
                heartValue = data.heartValue;
                menuDesination = data.menuDestination;
                currentWorld = data.currentWorld;
                currentLevel = data.currentLevel;
                healthBonus = data.healthBonus;
                ammoBonus = data.ammoBonus;
                damageBonus = data.damageBonus;
                worldLocked = data.worldLocked;
                WorldTitles = data.WorldTitles;
                groupNames = data.groupNames;
                unlockedVoxies = data.unlockedVoxies;
            }
        } else {
			Save ();
		}
	}

	//Only lets the save file produce the types it was written with
	sealed class PlayerDataBinder : SerializationBinder {
		/// <summary>
		/// typeName and assemblyName come from the file. Renaming PlayerData or moving it to
		/// another assembly makes older saves fail to load.
		/// </summary>
		public override System.Type BindToType (string assemblyName, string typeName) {
			// GetType returns null for a name it cannot resolve, and null matches neither allowed
			// type, so the method throws.
			System.Type type = System.Type.GetType (typeName + ", " + assemblyName);
			// List<string> is allowed because unlockedVoxies is stored in PlayerData.
			if (type == typeof(PlayerData) || type == typeof(List<string>)) {
				return type;
			}
			throw new SerializationException ("Unexpected type in save file: " + typeName);
		}
	}

}
