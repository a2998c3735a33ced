/*
 * Sets up a playable run of the game without the editor. NewPlayer empties the save folder and the
 * SIS database. Launch registers every level with MadLevel, gives each scene a builder and loads
 * the menu. The builders create the GameObjects and wire the references that the scripts read.
 * Play, Fire and Load then drive the frame loop in steps of 0.05 seconds. Loading a scene looks
 * the level up by name in MadLevel.levels, so Launch must fill that list before any level is
 * loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using MadLevelManager;
using SIS;

/// <summary>
/// Unity's part of the game: the level list, the prefabs under the names the scripts load, and a
/// builder for each scene, as the editor's scenes and prefabs would hold them. Art and sound are
/// blank placeholders.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// groupNames, worldTitles and worlds are index-aligned: world w's levels go into the group
	/// groupNames[w], and Constants receives both name arrays.
	/// </summary>
	public static readonly string[] groupNames = { "(default)", "Space" };
	public static readonly string[] worldTitles = { "ZOMBIE TOWN", "SPACE STATION" };
	public static readonly string[][] worlds = {
		new [] { "Zombie Level 1", "Zombie Level 2", "Zombie Level 3", "Zombie Level 4" },
		new [] { "Space Level 1", "Space Level 2" }
	};
	public static readonly string[] voxies = { "VoxGuy", "VoxMime", "VoxBot", "VoxBunny", "VoxPanda" };

	/// <summary>A new player: no save file, the starting funds, nothing bought, no bears, no level played.</summary>
	public static void NewPlayer (string dataPath)
	{
		// The folder must exist before the delete, because File.Delete throws when the directory
		// is missing but does nothing when only the file is absent.
		System.IO.Directory.CreateDirectory (dataPath);
		System.IO.File.Delete (dataPath + "/playerInfo.dat");
		// Clear empties funds, player data and purchases, so the values set below are all that a
		// new player starts with.
		DBManager.Clear ();
		DBManager.SetFunds ("Coins", 300);
		DBManager.SetFunds ("Gems", 30);
		DBManager.SetPlayerData ("bear", new SimpleJSON.JSONData (0));
		// A fixed seed makes each new player's random draws repeat from run to run.
		Random.InitState (37);
	}

	/// <summary>A launch of the game: the engine starts empty and the menu loads.</summary>
	public static void Launch (string dataPath)
	{
		PlayerLoop.Reset ();
		Application.persistentDataPath = dataPath;
		// The list is cleared first so that a second Launch does not add every level twice, since
		// Find would only ever return the first of two duplicates.
		MadLevel.levels.Clear ();
		// The menu has type Other, and MadLevel.Next and Previous look only at Level entries, so
		// both skip it. Zombie Level 1 therefore has no previous level and is open, and no level's
		// next is the menu.
		MadLevel.levels.Add (new MadLevel.Level { name = "Level Select", group = "(default)", type = MadLevel.Type.Other, sceneName = "Level Select" });
		SceneManager.AddScene ("Level Select", BuildMenu);
		for (int w = 0; w < worlds.Length; w++) {
			foreach (string level in worlds [w]) {
				// Each level's group follows its world, which keeps Space Level 1 open. Its
				// previous Level entry is Zombie Level 4, which is in another group, so Previous
				// returns null. arguments holds "world 1" or "world 2".
				MadLevel.levels.Add (new MadLevel.Level { name = level, group = groupNames [w], type = MadLevel.Type.Level, sceneName = level, arguments = "world " + (w + 1) });
				SceneManager.AddScene (level, BuildLevel);
			}
		}
		MadLevel.LoadLevelByName ("Level Select");
		PlayerLoop.Step (0f);
	}

	/// <summary>Runs frames for this many seconds of play.</summary>
	public static void Play (float seconds)
	{
		// Frames run while t is below seconds, so a time that is not a multiple of 0.05 rounds up.
		// For example, 0.12 runs three frames (at t = 0, 0.05 and 0.10), and 0 runs none.
		for (float t = 0; t < seconds; t += 0.05f) {
			PlayerLoop.Step (0.05f);
		}
	}

	/// <summary>Aims at a point on the ground with the mouse held for hold seconds, then releases it.</summary>
	public static void Fire (Vector3 at, float hold = 0.05f)
	{
		// Screen x and y map to world x and z, matching the camera's top-down ScreenPointToRay, so
		// the ray comes down on at.
		Input.mousePosition = new Vector3 (at.x, at.z, 0);
		Input.PressMouse ();
		Play (hold);
		Input.ReleaseMouse ();
		Play (0.05f);
	}

	/// <summary>Runs frames until a scene load has happened, and the first frame of the new scene.</summary>
	public static void Load ()
	{
		// The current scene's Manager-tagged object is remembered, and the loop ends once the tag
		// finds a different one, which is the new scene's Manager. If no Manager exists now, the
		// loop waits until one appears.
		GameObject manager = GameObject.FindGameObjectWithTag ("Manager");
		while (GameObject.FindGameObjectWithTag ("Manager") == manager) {
			PlayerLoop.Step (0.05f);
		}
		PlayerLoop.Step (0.05f);
	}

	static GameObject Obj (string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static T Add<T> (GameObject go) where T : Component, new()
	{
		return go.AddComponent<T> ();
	}

	static T Make<T> (string name, GameObject parent) where T : Component, new()
	{
		return Add<T> (Obj (name, parent));
	}

	static T At<T> (T component, float x, float y, float z) where T : Component
	{
		component.transform.position = new Vector3 (x, y, z);
		return component;
	}

	static AudioClip[] Clips ()
	{
		return new AudioClip[] { new AudioClip (), new AudioClip () };
	}

	static Image Star (string name, GameObject parent)
	{
		Image star = Make<Image> (name, parent);
		// CurrentLevelScreen.ShowStar reads the star's CanvasGroup to set its alpha, so a star
		// without one would fail there.
		Add<CanvasGroup> (star.gameObject);
		return star;
	}

	static Animator Events (GameObject go, params string[] stateAndMethods)
	{
		// An existing Animator is reused, so its events table gains entries instead of being
		// replaced.
		Animator anim = go.GetComponent<Animator> () ?? Add<Animator> (go);
		// Arguments come in pairs of a state and a comma-separated list of methods. For example,
		// Events(go, "Entry", "A,B") sets events["Entry"] to { "A", "B" }. An odd count throws at
		// the last pair, and a repeated state keeps only its last list.
		for (int i = 0; i < stateAndMethods.Length; i += 2) {
			anim.events [stateAndMethods [i]] = stateAndMethods [i + 1].Split (',');
		}
		return anim;
	}

	/// <summary>The persistent Constants object with its inspector values; a later copy destroys itself.</summary>
	static void MakeConstants ()
	{
		Constants c = Make<Constants> ("Constants", null);
		c.BombDamage = 5;
		c.BombBlastRadius = 2.5f;
		c.shotDamage = 1;
		c.FullAmmo = 5;
		c.machineGunAvailable = true;
		c.smartShotAvailable = true;
		c.freezerAvailable = true;
		c.firewallAvailable = true;
		c.heartAvailable = true;
		c.machineGunDuration = 5;
		c.smartAmmoQuantity = 5;
		c.FreezeTime = 3;
		c.firewallHealth = 5;
		c.heartValue = 1;
		c.PlayerHealth = 10;
		c.PlayerCannon = "Cannon0";
		c.PlayerVoxie = "VoxGuy";
		c.stars = new bool[18];
		// Both arrays have one entry per world, in the order of worlds.
		c.worldsLockedStars = new int[] { 0, 6 };
		c.worldLocked = new bool[] { false, true };
		c.WorldTitles = worldTitles;
		c.groupNames = groupNames;
		c.unlockedVoxies = new List<string> { "VoxGuy" };
	}

	/// <summary>The prefabs that the scripts load from Resources: cannons, voxies and each level's data.</summary>
	static void MakeResources ()
	{
		for (int i = 0; i < 5; i++) {
			GameObject cannon = Obj ("Cannon" + i);
			Add<Animator> (cannon);
			Add<MeshRenderer> (cannon);
			Obj ("VoxieHolder", cannon).transform.localPosition = new Vector3 (0, 0.3f, 0);
			Obj ("BarrelEnd", cannon).transform.localPosition = new Vector3 (0, 0.2f, 0.6f);
			Resources.Add (cannon.name, cannon);
		}
		foreach (string name in voxies) {
			GameObject voxie = Obj (name);
			Add<MeshRenderer> (voxie);
			Add<Animator> (voxie);
			Resources.Add (name, voxie);
		}
		for (int w = 0; w < worlds.Length; w++) {
			for (int i = 0; i < worlds [w].Length; i++) {
				Goals goals = Make<Goals> (worlds [w] [i], null);
				// Thresholds grow with the level's place i in its world. At i = 0 they are 20, 60
				// and 150 points; at i = 3 they are 50, 120 and 240. Levels at odd i, the second
				// and fourth of a world, have a voxie.
				goals.levelInfo = new LevelInfo { Star1Score = 20 + 10 * i, Star2Score = 60 + 20 * i, Star3Score = 150 + 30 * i, hasVoxie = i % 2 == 1 };
				// Resource names replace spaces with underscores, so "Zombie Level 1" is stored as
				// "Zombie_Level_1".
				Resources.Add (worlds [w] [i].Replace (" ", "_"), goals.gameObject);
			}
		}
	}

	/// <summary>The menu scene "Level Select": worlds, levels, the chosen level, the shop and settings.</summary>
	public static void BuildMenu ()
	{
		MakeConstants ();
		MakeResources ();
		// The menu's root carries the Manager tag, which Load watches to tell when a scene has
		// been replaced.
		GameObject manager = Obj ("Manager", null, "Manager");
		LevelMainMenu menu = Add<LevelMainMenu> (manager);
		Add<AudioSource> (manager);
		Add<AdManager> (manager);

		menu.mainCamera = Obj ("Main Camera", null, "MainCamera");
		Add<Camera> (menu.mainCamera);
		Add<Animator> (menu.mainCamera);
		menu.MLMCamera = Obj ("MLM Camera");
		Add<Animator> (menu.MLMCamera);
		Add<LSCamera> (menu.MLMCamera);
		menu.loadingCamera = Obj ("Loading Camera");
		Add<Camera> (menu.loadingCamera);
		menu.loadingScreen = Obj ("Loading Screen");
		Add<Canvas> (menu.loadingScreen);
		menu.worldsLight = Make<Light> ("Worlds Light", null);
		menu.levelsLight = Make<Light> ("Levels Light", null);
		menu.levelsSpotLight = Make<Light> ("Levels Spot Light", null);
		menu.currentLevelLight = Make<Light> ("Current Level Light", null);
		menu.shopLight = Make<Light> ("Shop Light", null);
		menu.menuMusic = Make<AudioSource> ("Menu Music", null);

		menu.cg = Make<Canvas> ("Canvas", null);
		Make<CanvasGroup> ("Worlds UI", menu.cg.gameObject);
		menu.scrollWorlds = Make<Slider> ("World Slider", menu.cg.gameObject);
		// With two worlds the slider runs from 0 to 1, one step per world index.
		menu.scrollWorlds.maxValue = worlds.Length - 1;
		menu.worldSphere = Obj ("World Sphere");
		menu.levelSelectIconHolder = Obj ("Level Icon Holder");
		menu.levelsScreenText = Make<Text> ("Levels Title", null).gameObject;
		menu.levelSelectIcon = new GameObject[worlds.Length];
		menu.levelSelectScreens = new GameObject[worlds.Length];
		for (int w = 0; w < worlds.Length; w++) {
			menu.levelSelectIcon [w] = PlayerLoop.Prefab (Obj ("World " + (w + 1) + " Icon"));
			Add<MeshRenderer> (menu.levelSelectIcon [w]);
			menu.levelSelectScreens [w] = Obj ("World " + (w + 1) + " Levels");
			for (int i = 0; i < worlds [w].Length; i++) {
				MadLevelIcon icon = Make<MadLevelIcon> (worlds [w] [i], menu.levelSelectScreens [w]);
				icon.levelIndex = i;
				// Find runs at once, so the lambda reads this iteration's w and i. The entry
				// exists because Launch filled MadLevel.levels before loading this scene.
				icon.level = MadLevel.levels.Find (l => l.name == worlds [w] [i]);
			}
		}

		CurrentLevelScreen screen = Make<CurrentLevelScreen> ("Current Level Screen", null);
		menu.currentLevelScreen = screen.gameObject;
		screen.levelNumber = Make<Text> ("Level Number", screen.gameObject);
		screen.highScore = Make<Text> ("High Score", screen.gameObject);
		screen.goal1Text = Make<Text> ("Goal 1", screen.gameObject);
		screen.goal2Text = Make<Text> ("Goal 2", screen.gameObject);
		screen.goal3Text = Make<Text> ("Goal 3", screen.gameObject);
		screen.star1 = Star ("Star 1", screen.gameObject);
		screen.star2 = Star ("Star 2", screen.gameObject);
		screen.star3 = Star ("Star 3", screen.gameObject);
		screen.voxieFlag = Obj ("Voxie Flag", screen.gameObject);
		BearButton bear = Make<BearButton> ("Bear Button", screen.gameObject);
		bear.buttonText = Make<Text> ("Bear Text", bear.gameObject);
		screen.bearButtonHolder = bear.gameObject;

		menu.adIntervalMin = 0.5f;
		menu.adIntervalMax = 1f;
		menu.AdButtonHolder = Obj ("Ad Button Holder");
		GemButton gem = Make<GemButton> ("Gem Button", null);
		gem.anim = Add<Animator> (gem.gameObject);
		gem.banner = Make<Text> ("Banner", gem.gameObject);
		gem.displayTime = 1f;
		gem.textDisplayTime = 3f;
		gem.bannerText = new string[] { "FREE GEMS!", "WATCH A VIDEO", "" };
		menu.gemButtonObject = PlayerLoop.Prefab (gem.gameObject);

		menu.teacherObject = Make<TeacherMenu> ("Teacher", null);
		Add<CanvasGroup> (menu.teacherObject.gameObject);
		menu.teacherObject.teacherText = Make<Text> ("Teacher Text", menu.teacherObject.gameObject);
		menu.soundControls = Make<CanvasGroup> ("Sound Controls", null);
		AudioMixer mixer = new AudioMixer ();
		foreach (string button in new [] { "SoundButton", "MusicButton" }) {
			GameObject toggle = Obj (button, menu.soundControls.gameObject);
			Add<Toggle> (toggle);
			Add<SoundManager> (toggle).masterMixer = mixer;
		}

		FriendlyMenuMovement walker = Make<FriendlyMenuMovement> ("Menu Voxie", null);
		Add<NavMeshAgent> (walker.gameObject);
		Add<Animator> (walker.gameObject);
		walker.holder = Obj ("Holder", walker.gameObject);
		walker.MainMenuScreen = true;
		menu.voxieHolder = PlayerLoop.Prefab (walker.gameObject);
		menu.voxieDestinations = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// The destinations sit at x = -4, 0 and 4 on the line z = -3.
			menu.voxieDestinations [i] = At (Obj ("Destination " + i).transform, -4 + 4 * i, 0, -3).gameObject;
		}

		LevelButton levelButton = Make<LevelButton> ("Level Button", null);
		levelButton.levelNumber = 1;
		levelButton.levelText = Make<Text> ("Level Button Text", levelButton.gameObject);
		levelButton.star1 = Star ("Star 1", levelButton.gameObject);
		levelButton.star2 = Star ("Star 2", levelButton.gameObject);
		levelButton.star3 = Star ("Star 3", levelButton.gameObject);

		ItemHolder holder = Make<ItemHolder> ("Item Holder", null);
		holder.Holder = Obj ("Holder", holder.gameObject);
		holder.BeamHolder = Make<ParticleSystem> ("Beam", holder.gameObject).gameObject;
		holder.stats = Make<CanvasGroup> ("Stats", holder.gameObject).gameObject;
		holder.statsTitle = Make<Text> ("Stats Title", holder.stats);
		holder.statsInfo = Make<Text> ("Stats Info", holder.stats);

		menu.ShopManager = MakeShop ();
	}

	/// <summary>The store: its groups of products with their virtual prices, the voxies' rescue requirements, and the shop's items.</summary>
	static GameObject MakeShop ()
	{
		GameObject shop = Obj ("Shop");
		IAPManager store = Add<IAPManager> (shop);
		// IAPManager's Start asks its own GameObject for the IAPListener, so the listener must sit
		// beside it.
		Add<IAPListener> (shop);
		ShopManager shopManager = Add<ShopManager> (shop);
		shopManager.message = Make<Text> ("Message", shop);
		// After a group's name, each entry reads id:currency:amount, with an optional fourth part
		// for the level requirement. An entry with no colon has no virtual price.
		string[][] products = {
			new [] { "Cannons", "cannon0:Coins:0", "cannon1:Coins:100", "cannon2:Coins:150", "cannon3:Gems:40", "cannon4:Gems:80" },
			new [] { "Power-ups", "MachineGun:Coins:50", "mg_1:Coins:100", "mg_2:Coins:150", "mg_3:Coins:300", "SmartShot:Coins:50", "ss_1:Coins:100", "ss_2:Coins:150", "ss_3:Coins:300", "IceStorm:Coins:50", "Health:Coins:50", "Firewall:Coins:50", "fw_3:Coins:1000", "bomb_1:Coins:100" },
			new [] { "Voxies", "VoxGuy:Coins:0", "VoxBunny:Gems:5:1", "VoxMime:Gems:10:8", "VoxBot:Gems:20:6" },
			new [] { "Extras", "Bear:Gems:5", "coin_doubler" }
		};
		foreach (string[] list in products) {
			IAPGroup group = new IAPGroup { id = list [0], name = list [0] };
			for (int i = 1; i < list.Length; i++) {
				string[] parts = list [i].Split (':');
				IAPObject product = new IAPObject { id = parts [0], type = UnityEngine.Purchasing.ProductType.NonConsumable };
				// A product without a price goes to IAPManager's real-money path, so coin_doubler
				// succeeds only when billingPays is set. A price of 0, as for cannon0, still
				// passes through the funds check and takes nothing.
				if (parts.Length > 1) {
					product.virtualPrice.Add (new IAPCurrency { name = parts [1], amount = int.Parse (parts [2]) });
				}
				if (parts.Length > 3) {
					// For "VoxBunny:Gems:5:1", player data "level" must be at least 1. Below that,
					// IAPManager refuses the purchase and reports "Bring VoxBunny home first!".
					product.requirement = new IAPRequirement { entry = "level", target = int.Parse (parts [3]), labelText = "Bring " + parts [0] + " home first!" };
				}
				if (parts [0] == "Bear") {
					// As a Consumable, the bear is not recorded by DBManager when sold, so it can
					// be bought again.
					product.type = UnityEngine.Purchasing.ProductType.Consumable;
				}
				group.items.Add (product);
				// Item GameObjects are children of the shop, where ShopManager.GetIAPItem searches
				// for them by id.
				IAPItem item = Make<IAPItem> (parts [0], shop);
				item.id = parts [0];
				item.description = Make<Text> ("Description", item.gameObject);
			}
			store.IAPs.Add (group);
		}
		return shop;
	}
}
