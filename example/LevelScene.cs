/*
 * Builds the object tree of a level scene in code: the manager with its ItemManager, the player
 * cannon, the HUD, pause and game-over canvases, prefabs for shots, pick-ups and enemies,
 * obstacles, two enemy spawners and, on some levels, a friendly voxie and bear. BuildLevel first
 * finds the world and the level's position from MadLevel.currentLevelName, and that position alone
 * picks the waypoints, the spawn counts and whether MakeFriendly runs. Apart from MakeObstacle and
 * MakeFriendly, each Make helper assembles one object, passes it to PlayerLoop.Prefab and returns
 * that result, which BuildLevel stores in manager, aim or spawner fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.ThunderAndLightning;
using MadLevelManager;

public static partial class Scenes
{
	/// <summary>The scene of every level; what differs per level is set as inspector values.</summary>
	public static void BuildLevel ()
	{
		// Both default to 0, so a level name found in no world array builds as the first level of
		// the first world. The loop does not stop on a match, so a name listed in several arrays
		// takes the last of them; a name at position 2 of worlds[1] gives world 1 and index 2.
		int world = 0, index = 0;
		for (int w = 0; w < worlds.Length; w++) {
			if (System.Array.IndexOf (worlds [w], MadLevel.currentLevelName) >= 0) {
				world = w;
				index = System.Array.IndexOf (worlds [w], MadLevel.currentLevelName);
			}
		}
		// Odd positions get the voxie: index 1 and 3, the second and fourth level of a world,
		// while index 0 and 2 do not. The flag is read only at the end of BuildLevel, to decide on
		// MakeFriendly.
		bool hasVoxie = index % 2 == 1;
		MakeConstants ();
		MakeResources ();

		// The third argument is "Manager", the tag that Program's Items property looks up to reach
		// this object's ItemManager.
		GameObject manager = Obj ("Manager", null, "Manager");
		ItemManager items = Add<ItemManager> (manager);
		Add<AudioSource> (manager);
		Add<AdManager> (manager);
		// Only position 0 in a world is marked as the first level.
		items.firstLevel = index == 0;
		items.itemTime = 0.5f;
		items.musicFadeTime = 1f;
		items.gameMusic = new AudioClip ();
		items.successMusic = new AudioClip ();
		items.failMusic = new AudioClip ();

		GameObject player = At (Obj ("Player", null, "Player").transform, 0, 0.3f, 0).gameObject;
		PlayerAim aim = Add<PlayerAim> (player);
		PlayerHealth health = Add<PlayerHealth> (player);
		Cannon cannon = Add<Cannon> (player);
		Add<AudioSource> (player);
		// The cannon is given the object it sits on.
		cannon.player = player;
		aim.maxRotation = 60f;
		// The barrel end is a child of the player, set 0.2 up and 0.6 forward of it in local
		// space.
		aim.barrelEnd = Obj ("BarrelEnd", player);
		aim.barrelEnd.transform.localPosition = new Vector3 (0, 0.2f, 0.6f);
		Add<MeshRenderer> (aim.barrelEnd);
		aim.cannon = Obj ("Cannon Base", player);
		Add<MeshRenderer> (aim.cannon);
		aim.muzzleFlash = Make<Light> ("Muzzle Flash", player);
		aim.PlayerFire = Make<ParticleSystem> ("Player Fire", player).gameObject;
		GameObject burst = MakeEffect ("Shot Burst", false);
		// Both shot prefabs share the one burst prefab made on the line above; the homing flag
		// passed to MakeShot is the only setting that differs between them.
		aim.shot = MakeShot ("Shot", false, burst);
		aim.smartShot = MakeShot ("Smart Shot", true, burst);
		health.hurtSounds = Clips ();
		health.deadSound = new AudioClip ();

		// PlayerInfo is tagged LevelInfo and points at the player object twice, once as the player
		// and once as the holder of its health.
		PlayerInfo info = Make<PlayerInfo> ("Level Info", null);
		info.tag = "LevelInfo";
		info.player = player;
		info.playerHealthHolder = player;
		// No waypoint sets by default; only index 2 replaces this with a single set of two
		// waypoints, A then B.
		info.wayPointSets = new WayPointSet[0];
		if (index == 2) {
			WayPointSet set = new WayPointSet ();
			set.wayPoints = new Transform[] { At (Obj ("Waypoint A").transform, -1.5f, 0.3f, 6f), At (Obj ("Waypoint B").transform, 1.5f, 0.3f, 6f) };
			info.wayPointSets = new WayPointSet[] { set };
		}

		items.mainCamera = Obj ("Main Camera", null, "MainCamera");
		Add<Camera> (items.mainCamera);
		// The arguments come in pairs: "Zombie" and "Space" are each paired with the list
		// "StartVoxie,StartIntro". PlayLevels reads the Zombie, Space and PlayerHit Animator bools
		// on this camera to report which intro ran and when the player is hit.
		Events (items.mainCamera, "Zombie", "StartVoxie,StartIntro", "Space", "StartVoxie,StartIntro");
		// The camera control is linked to both the manager and the player.
		MainCameraControl cameraControl = Add<MainCameraControl> (items.mainCamera);
		cameraControl.manager = manager;
		cameraControl.player = player;
		Make<Image> ("Damage Image", null).tag = "DamageImage";

		GameObject hud = Obj ("HUD");
		Add<Canvas> (hud);
		// The HUD is split into three CanvasGroups: score, weapons and enemies. PlayLevels reads
		// the ScoreGroup alpha before and after the intro.
		items.ScoreGroup = Make<CanvasGroup> ("Score Group", hud).gameObject;
		items.WeaponsAmmoGroup = Make<CanvasGroup> ("Weapons Group", hud).gameObject;
		items.EnemiesRemainGroup = Make<CanvasGroup> ("Enemies Group", hud).gameObject;
		items.scoreText = Make<Text> ("Score", items.ScoreGroup);
		Add<Animator> (items.scoreText.gameObject);
		items.comboText = Make<Text> ("Combo", items.ScoreGroup);
		items.coinText = Make<Text> ("Coins", items.ScoreGroup);
		Add<Animator> (items.coinText.gameObject);
		items.coinImage = Make<Image> ("Coin Image", items.ScoreGroup);
		Add<Animator> (items.coinImage.gameObject);
		items.Star1HUD = Star ("Star 1", items.ScoreGroup);
		items.Star2HUD = Star ("Star 2", items.ScoreGroup);
		items.Star3HUD = Star ("Star 3", items.ScoreGroup);
		items.enemiesRemainingText = Make<Text> ("Enemies Remaining", items.EnemiesRemainGroup);
		items.ammoIndicatorImage = Make<Image> ("Ammo Indicator", items.WeaponsAmmoGroup);
		items.ammoImage = new Sprite ();
		items.machineGunImage = new Sprite ();
		items.smartshotImage = new Sprite ();
		items.ammoText = Make<Text> ("Ammo Text", items.WeaponsAmmoGroup);
		// The value of this slider is what Powers prints as the machine-gun bar while the machine
		// gun is on.
		items.machineGunTime = Make<Slider> ("Machine Gun Time", items.WeaponsAmmoGroup);
		Add<CanvasGroup> (items.machineGunTime.gameObject);
		items.machineGunTimeSliderImage = Make<Image> ("Fill", items.machineGunTime.gameObject);
		items.smartAmmoCount = Make<Slider> ("Smart Ammo", items.WeaponsAmmoGroup);
		Add<CanvasGroup> (items.smartAmmoCount.gameObject);
		aim.HUDAmmoText = Make<Text> ("HUD Ammo", items.WeaponsAmmoGroup);
		aim.ammoSlider = Make<Slider> ("Ammo Slider", items.WeaponsAmmoGroup);
		// Health bar and its fill sit directly on the HUD canvas, apart from the three groups.
		health.healthBar = Make<Slider> ("Health Bar", hud);
		health.fill = Make<Image> ("Fill", health.healthBar.gameObject);
		health.damageImage = Make<Image> ("Hurt Flash", hud);

		GameObject promptHolder = Obj ("Prompt Holder", hud);
		Add<CanvasGroup> (promptHolder);
		items.prompts = Obj ("Prompts", promptHolder);
		Add<Animator> (items.prompts);
		Add<CanvasGroup> (items.prompts);
		items.promptImage = Make<Image> ("Prompt", items.prompts);
		items.BearPrompt = new Sprite ();
		items.FreezerPrompt = new Sprite ();
		items.MachineGunPrompt = new Sprite ();
		items.BombPrompt = new Sprite ();
		items.SmartShotPrompt = new Sprite ();
		items.FirewallPrompt = new Sprite ();

		// LevelStatus is created first and a Text added to the same object; "Begin" is paired with
		// StartTime.
		items.levelStatusText = Make<LevelStatus> ("Level Status", hud).gameObject;
		Add<Text> (items.levelStatusText);
		Events (items.levelStatusText, "Begin", "StartTime");
		// index counts from 0, so index 2 appends "Level 3" after the title of this level's world.
		items.LevelInfo = worldTitles [world] + "\\nLevel " + (index + 1);
		items.LevelInfoText = Make<Text> ("Level Info", hud);

		items.pauseMenu = Make<PauseMenu> ("Pause Menu", hud).gameObject;
		Events (items.pauseMenu, "MoveOut", "HidePauseMenu");
		items.pauseCoinsText = Make<Text> ("Pause Coins", items.pauseMenu);
		items.pauseScoreText = Make<Text> ("Pause Score", items.pauseMenu);
		items.Star1PauseText = Make<Text> ("Star 1 Text", items.pauseMenu);
		items.Star2PauseText = Make<Text> ("Star 2 Text", items.pauseMenu);
		items.Star3PauseText = Make<Text> ("Star 3 Text", items.pauseMenu);
		items.Star1Pause = Make<Image> ("Star 1", items.pauseMenu);
		items.Star2Pause = Make<Image> ("Star 2", items.pauseMenu);
		items.Star3Pause = Make<Image> ("Star 3", items.pauseMenu);
		Make<ResumeButton> ("Resume Button", items.pauseMenu);
		Make<QuitGame> ("Quit Button", items.pauseMenu);
		// The pause menu starts inactive; PlayLevels checks its activeSelf after
		// PauseButton.PauseGame to see that pausing shows it.
		items.pauseMenu.SetActive (false);
		Make<PauseButton> ("Pause Button", hud);

		GameObject gameOverCanvas = Obj ("Game Over Canvas");
		Add<Canvas> (gameOverCanvas);
		items.GameOverGroup = Obj ("Game Over", gameOverCanvas);
		Add<CanvasGroup> (items.GameOverGroup);
		Add<Animator> (items.GameOverGroup);
		items.gameOverScoreText = Make<Text> ("Game Over Score", items.GameOverGroup);
		items.gameOverCoinsText = Make<Text> ("Game Over Coins", items.GameOverGroup);
		items.Star1GameOver = Make<Image> ("Star 1", items.GameOverGroup);
		items.Star2GameOver = Make<Image> ("Star 2", items.GameOverGroup);
		items.Star3GameOver = Make<Image> ("Star 3", items.GameOverGroup);
		items.Star1GameOverText = Make<Text> ("Star 1 Text", items.GameOverGroup);
		items.Star2GameOverText = Make<Text> ("Star 2 Text", items.GameOverGroup);
		items.Star3GameOverText = Make<Text> ("Star 3 Text", items.GameOverGroup);
		items.tipTitle = Make<Text> ("Tip Title", items.GameOverGroup);
		items.tipText = Make<Text> ("Tip", items.GameOverGroup);
		// Tips sits on the tip Text itself, gets that Text and the three strings below, and
		// GameOver prints that text with newlines replaced by spaces.
		Tips tips = Add<Tips> (items.tipText.gameObject);
		tips.tipsText = items.tipText;
		tips.tips = new string[] { "Shoot bombs near groups of enemies!", "Coins disappear if you wait too long.", "Hold the button down with the machine gun." };
		items.gemButton = Make<GemGameButton> ("Gem Button", items.GameOverGroup).gameObject;
		Make<TryAgainButton> ("Try Again Button", items.GameOverGroup);
		Make<QuitGame> ("Menu Button", items.GameOverGroup);
		NextLevelButton next = Make<NextLevelButton> ("Next Level Button", items.GameOverGroup);
		// Tagged NextLevelButton because Program's GameOver finds it by that tag and prints the
		// alpha of the CanvasGroup added on the next line.
		next.tag = "NextLevelButton";
		Add<CanvasGroup> (next.gameObject);
		Add<Image> (next.gameObject);
		Add<Button> (next.gameObject);
		items.loadingGroup = Obj ("Loading", gameOverCanvas);

		items.tutManager = Make<TutorialScreen> ("Tutorial", hud);
		items.tutManager.arrow = Obj ("Arrow", items.tutManager.gameObject);
		// The tutorial arrow starts inactive; PlayLevels reports its activeSelf right after the
		// intro and again two seconds later.
		items.tutManager.arrow.SetActive (false);

		items.fireworks = MakeEffect ("Fireworks", false);
		// The fireworks behaviour is added to the object MakeEffect returned, on top of its
		// ShotBurst.
		Add<fireworks> (items.fireworks);
		items.coin = MakeCoin ("Coin");
		items.coin2 = MakeCoin ("Coin2");
		// Each pick-up tag here is one that Program's Target searches, in the priority order
		// MachineGun, SmartShotItem, Freezer, FirewallItem, HeartItem, then Coin.
		items.machineGunItem = MakeItem<MachineGun> ("MachineGun", "MachineGun");
		// items is already the ItemManager, so GetComponent reaches the same manager's ItemManager
		// and then the MachineGun on the prefab just stored; every pick-up is given 8 seconds, as
		// lifeTime here and killTime below.
		items.GetComponent<ItemManager> ().machineGunItem.GetComponent<MachineGun> ().lifeTime = 8f;
		items.smartAmmoItem = MakeItem<SmartShotItem> ("SmartShotItem", "SmartShotItem");
		items.smartAmmoItem.GetComponent<SmartShotItem> ().killTime = 8f;
		items.heartItem = MakeItem<HeartItem> ("Heart", "HeartItem");
		items.heartItem.GetComponent<HeartItem> ().killTime = 8f;
		items.freezer = MakeItem<Freezer> ("Freezer", "Freezer");
		items.freezer.GetComponent<Freezer> ().killTime = 8f;
		Make<ParticleSystem> ("Snow", items.freezer);
		items.firewallItem = MakeItem<FirewallItem> ("FirewallItem", "FirewallItem");
		items.firewallItem.GetComponent<FirewallItem> ().killTime = 8f;
		// The firewall prefab is held by the firewall pick-up, not by ItemManager.
		items.firewallItem.GetComponent<FirewallItem> ().firewall = MakeFirewall ();
		// The holder returned by MakeBomb is stored as the bomb item; its Bomb sits on a child.
		items.bombItem = MakeBomb ();

		GameObject ground = At (Obj ("Ground", null, "Ground").transform, 0, -0.5f, 6).gameObject;
		// A solid 30 by 1 by 30 box collider.
		Add<BoxCollider> (ground).size = new Vector3 (30, 1, 30);
		GameObject backWall = At (Obj ("Back Wall", null, "BackWall").transform, 0, 0.5f, 16).gameObject;
		BoxCollider wall = Add<BoxCollider> (backWall);
		wall.size = new Vector3 (40, 2, 1);
		// The back wall is a trigger collider, so it reports contacts instead of blocking.
		wall.isTrigger = true;
		// One obstacle explosion prefab is shared by both obstacles.
		GameObject obstacleBurst = MakeEffect ("Obstacle Explosion", true);
		MakeObstacle ("Crate", -3f, obstacleBurst);
		// Both obstacles come from MakeObstacle with the same settings; only the second one gets
		// InvisibleObstacle added.
		Add<InvisibleObstacle> (MakeObstacle ("Hidden Wall", 3f, obstacleBurst));
		GameObject barrel = At (Obj ("Barrel").transform, -3f, 0.5f, 6.8f).gameObject;
		// The barrel is a loose rigidbody with drag 4 and a 0.8 cube collider.
		Add<Rigidbody> (barrel).drag = 4f;
		Add<BoxCollider> (barrel).size = new Vector3 (0.8f, 0.8f, 0.8f);

		// One enemy prefab, with its death burst, is shared by both spawners.
		GameObject enemy = MakeEnemy (MakeEffect ("Death Burst", true));
		// Spawn counts per level position, spawner 0 first, spawner 1 second. Only positions 0 to
		// 3 have a row, so index 4 or more throws IndexOutOfRangeException on the next line. Index
		// 1 gives 6 and 5, eleven enemies in all.
		int[][] counts = { new [] { 4, 3 }, new [] { 6, 5 }, new [] { 4, 4 }, new [] { 5, 4 } };
		int[] count = counts [index];
		// Exactly two spawners, one per count in the row.
		items.spawners = new EnemyManager[2];
		for (int i = 0; i < 2; i++) {
			EnemyManager spawner = At (Make<EnemyManager> ("Spawner " + i, null), 0, 0.3f, 10 + i);
			Add<MeshRenderer> (spawner.gameObject);
			spawner.enemy = new GameObject[] { enemy };
			spawner.enemiesToSpawn = count [i];
			// Spawner 0 gets killsToStart 0 and spawner 1 gets killsToStart 2.
			spawner.killsToStart = i * 2;
			spawner.XRange = 4f;
			spawner.ZRange = 1f;
			// First spawn after 1 second, then one every 2 seconds, spread 4 across and 1 deep.
			spawner.spawnStartTime = 1f;
			spawner.spawnTime = 2f;
			items.spawners [i] = spawner;
		}

		if (hasVoxie) {
			MakeFriendly ();
		}

		lightning storm = Make<lightning> ("Lightning", null);
		Add<AudioSource> (storm.gameObject);
		storm.TandL = Add<ThunderAndLightningScript> (storm.gameObject);
		storm.thunderClip = new AudioClip ();
		ClownLights lights = Make<ClownLights> ("Clown Lights", null);
		Add<MeshRenderer> (lights.gameObject);
		// Three textures for the clown lights.
		lights.textures = new Texture[] { new Texture (), new Texture (), new Texture () };
	}

	/// <summary>
	/// Builds an object with a ParticleSystem, an AudioSource and explosion when explosion is set,
	/// ShotBurst otherwise. Called with false for the shot burst and fireworks, and with true for
	/// the obstacle explosion and the enemy death burst.
	/// </summary>
	static GameObject MakeEffect (string name, bool explosion)
	{
		GameObject effect = Obj (name);
		Add<ParticleSystem> (effect);
		Add<AudioSource> (effect);
		if (explosion) {
			Add<explosion> (effect);
		} else {
			Add<ShotBurst> (effect);
		}
		return PlayerLoop.Prefab (effect);
	}

	/// <summary>
	/// The same speed of 8 goes to Shot and to its NavMeshAgent, which starts disabled. Shot
	/// sounds, machine-gun sounds and coin item sounds each get their own Clips result.
	/// </summary>
	static GameObject MakeShot (string name, bool homing, GameObject burst)
	{
		Shot shot = Make<Shot> (name, null);
		shot.homing = homing;
		shot.speed = 8f;
		shot.burst = burst;
		shot.shotSounds = Clips ();
		shot.machineGunSounds = Clips ();
		shot.coinItems = Clips ();
		Add<AudioSource> (shot.gameObject);
		NavMeshAgent nav = Add<NavMeshAgent> (shot.gameObject);
		nav.enabled = false;
		nav.speed = 8f;
		Add<Rigidbody> (shot.gameObject);
		// A 0.15 radius sphere collider with a rigidbody, mesh and trail.
		Add<SphereCollider> (shot.gameObject).radius = 0.15f;
		Add<MeshRenderer> (shot.gameObject);
		Add<TrailRenderer> (shot.gameObject);
		return PlayerLoop.Prefab (shot.gameObject);
	}

	/// <summary>
	/// The Coin tag and the trigger capsule sit on the holder, and the capsule starts disabled:
	/// Program's Target skips a pick-up whose collider is disabled, so a coin becomes a target only
	/// once something enables it. Coin and its particles live on the child model, which removeTime
	/// 6 is set on.
	/// </summary>
	static GameObject MakeCoin (string name)
	{
		GameObject holder = Obj (name, null, "Coin");
		CapsuleCollider capsule = Add<CapsuleCollider> (holder);
		capsule.isTrigger = true;
		capsule.height = 1f;
		capsule.enabled = false;
		Coin coin = Make<Coin> ("Coin Model", holder);
		coin.removeTime = 6f;
		Add<ParticleSystem> (coin.gameObject);
		// Pairs again: Entry with StartParticles, Collected with AddCoin, Remove with RemoveCoin.
		Events (coin.gameObject, "Entry", "StartParticles", "Collected", "AddCoin", "Remove", "RemoveCoin");
		return PlayerLoop.Prefab (holder);
	}

	/// <summary>
	/// T is the pick-up behaviour added to the item. The tag names the item for Program's Target
	/// and also picks the collider: "Freezer" gets a BoxCollider, any other tag a SphereCollider,
	/// and either one is a trigger that starts disabled, like the coin's.
	/// </summary>
	static GameObject MakeItem<T> (string name, string tag) where T : MonoBehaviour, new()
	{
		GameObject item = Obj (name, null, tag);
		Add<T> (item);
		// The cast to Collider gives both branches of the conditional one type.
		Collider area = tag == "Freezer" ? (Collider)Add<BoxCollider> (item) : Add<SphereCollider> (item);
		area.isTrigger = true;
		area.enabled = false;
		Events (item, "Entry", "Spawned");
		return PlayerLoop.Prefab (item);
	}

	/// <summary>
	/// Builds the firewall the firewall pick-up carries: a FireWall with an AudioSource, smoke
	/// particles, a health slider and fill under a CanvasGroup, and a 12 by 1 by 0.4 trigger box
	/// that starts disabled. Powers reports "firewall up" while any FireWall object exists.
	/// </summary>
	static GameObject MakeFirewall ()
	{
		FireWall firewall = Make<FireWall> ("Firewall", null);
		Add<AudioSource> (firewall.gameObject);
		Make<ParticleSystem> ("Smoke", firewall.gameObject);
		GameObject display = Obj ("Display", firewall.gameObject);
		Add<CanvasGroup> (display);
		firewall.firewallHealthDisplay = Make<Slider> ("Health", display);
		firewall.healthImage = Make<Image> ("Fill", display);
		BoxCollider box = Add<BoxCollider> (firewall.gameObject);
		box.size = new Vector3 (12, 1, 0.4f);
		box.isTrigger = true;
		box.enabled = false;
		Events (firewall.gameObject, "Entry", "Spawned");
		return PlayerLoop.Prefab (firewall.gameObject);
	}

	/// <summary>
	/// The holder has no tag; the child carrying Bomb is tagged Bomb, so Program's Target finds and
	/// aims at the child. The bomb Timer is 2.
	/// </summary>
	static GameObject MakeBomb ()
	{
		GameObject holder = Obj ("Bomb Item");
		Bomb bomb = Make<Bomb> ("Bomb", holder);
		bomb.tag = "Bomb";
		bomb.Timer = 2f;
		// Program's Target picks a bomb only while this counter Text is disabled.
		bomb.counter = Make<Text> ("Counter", bomb.gameObject);
		bomb.model = Obj ("Bomb Model", bomb.gameObject);
		Add<MeshRenderer> (bomb.model);
		bomb.material1 = new Material ();
		bomb.material2 = new Material ();
		bomb.materialDeath = new Material ();
		bomb.blast = Make<Image> ("Blast", bomb.gameObject);
		// The blast image starts disabled.
		bomb.blast.enabled = false;
		Add<RectTransform> (bomb.blast.gameObject);
		bomb.explosionObject = Make<ParticleSystem> ("Explosion", bomb.gameObject).gameObject;
		bomb.beep = new AudioClip ();
		bomb.explosionSound = new AudioClip ();
		Add<AudioSource> (bomb.gameObject);
		Add<BoxCollider> (bomb.gameObject).size = new Vector3 (0.8f, 0.8f, 0.8f);
		// Two colliders on the bomb: the solid 0.8 box above and this sphere trigger, which starts
		// disabled.
		SphereCollider blast = Add<SphereCollider> (bomb.gameObject);
		blast.isTrigger = true;
		blast.enabled = false;
		return PlayerLoop.Prefab (holder);
	}

	/// <summary>
	/// Unlike the other Make helpers it returns the object it built directly, without
	/// PlayerLoop.Prefab. The Obstacle tag is what Program's Target falls back to when no live
	/// enemy is left; each obstacle has health 4, scoreValue 5 and red as hitColor.
	/// </summary>
	static GameObject MakeObstacle (string name, float x, GameObject burst)
	{
		Obstacle obstacle = At (Make<Obstacle> (name, null), x, 0.5f, 6f);
		obstacle.tag = "Obstacle";
		obstacle.health = 4;
		obstacle.scoreValue = 5;
		obstacle.hitColor = Color.red;
		obstacle.obstacleExplosion = burst;
		obstacle.healthbar = Make<Slider> ("Health", obstacle.gameObject);
		obstacle.fill = Make<Image> ("Fill", obstacle.healthbar.gameObject);
		Add<CanvasRenderer> (obstacle.fill.gameObject);
		obstacle.fillBackground = Make<Image> ("Background", obstacle.healthbar.gameObject);
		Add<CanvasRenderer> (obstacle.fillBackground.gameObject);
		Add<AudioSource> (obstacle.gameObject);
		Add<MeshRenderer> (obstacle.gameObject);
		Add<BoxCollider> (obstacle.gameObject);
		Add<NavMeshObstacle> (obstacle.gameObject);
		// The rigidbody is kinematic, alongside a NavMeshObstacle on the same object.
		Add<Rigidbody> (obstacle.gameObject).isKinematic = true;
		return obstacle.gameObject;
	}

	/// <summary>
	/// Two layers: the root, tagged Enemy, carries movement (EnemyMovement, Rigidbody,
	/// NavMeshAgent, a disabled box), while the child Body, tagged EnemyTrigger, carries
	/// EnemyHealth, the health bar, the model and a trigger box. Program's Live reads EnemyHealth
	/// through GetComponentInChildren from the root and Powers reads EnemyMovement on the root, so
	/// each component must stay on its layer.
	/// </summary>
	static GameObject MakeEnemy (GameObject deathBurst)
	{
		EnemyMovement enemy = Make<EnemyMovement> ("Zombie", null);
		enemy.tag = "Enemy";
		enemy.speed = 1f;
		enemy.attackDamage = 1;
		enemy.deathBurstHolder = deathBurst;
		enemy.walkingTrailHolder = Make<ParticleSystem> ("Trail", enemy.gameObject).gameObject;
		enemy.targetImage = Obj ("Target", enemy.gameObject);
		// The target marker starts inactive.
		enemy.targetImage.SetActive (false);
		Add<Rigidbody> (enemy.gameObject);
		Add<NavMeshAgent> (enemy.gameObject);
		BoxCollider box = Add<BoxCollider> (enemy.gameObject);
		box.size = new Vector3 (0.6f, 0.6f, 0.6f);
		// The root box stays disabled while the Body trigger box below stays enabled.
		box.enabled = false;

		EnemyHealth health = Make<EnemyHealth> ("Body", enemy.gameObject);
		health.tag = "EnemyTrigger";
		// Two health and 10 points per enemy.
		health.health = 2;
		health.PointValue = 10;
		health.healthbar = Make<Slider> ("Health", health.gameObject);
		health.fill = Make<Image> ("Fill", health.healthbar.gameObject);
		Add<CanvasRenderer> (health.fill.gameObject);
		health.fillBackground = Make<Image> ("Background", health.healthbar.gameObject);
		Add<CanvasRenderer> (health.fillBackground.gameObject);
		health.enemyModel = Obj ("Model", health.gameObject);
		Add<MeshRenderer> (health.enemyModel);
		Add<EnemySinkStart> (health.enemyModel);
		// Entry is paired with SpawningEnemy and isDead with StartSinking; EnemySinkStart sits on
		// the same model.
		Events (health.enemyModel, "Entry", "SpawningEnemy", "isDead", "StartSinking");
		health.frozenMaterial = new Material ();
		health.hurtSounds = Clips ();
		health.deadSounds = Clips ();
		Add<AudioSource> (health.gameObject);
		BoxCollider trigger = Add<BoxCollider> (health.gameObject);
		trigger.isTrigger = true;
		return PlayerLoop.Prefab (enemy.gameObject);
	}

	/// <summary>The friendly voxie with its hunt sensor, and the bear that escorts it.</summary>
	static void MakeFriendly ()
	{
		FriendlyMovement friendly = At (Make<FriendlyMovement> ("Friendly", null), 0, 0.5f, 11f);
		friendly.tag = "Friendly";
		friendly.voxieName = "VoxBunny";
		// The voxie model is loaded from Resources by the same name as voxieName.
		friendly.whichVoxie = (GameObject)Resources.Load ("VoxBunny");
		friendly.voxieHolder = Obj ("Voxie Holder", friendly.gameObject);
		friendly.voxieTemp = Obj ("Placeholder", friendly.gameObject);
		Add<MeshRenderer> (friendly.voxieTemp);
		// Speed 0.8, health 6 and a 0.5 second recoveryTime.
		friendly.speed = 0.8f;
		friendly.health = 6;
		friendly.recoveryTime = 0.5f;
		friendly.hurt = Clips ();
		friendly.deadSound = Clips ();
		GameObject healthGroup = Obj ("Health Group", friendly.gameObject);
		Add<CanvasGroup> (healthGroup);
		friendly.healthSlider = Make<Slider> ("Health", healthGroup);
		Add<CanvasGroup> (friendly.healthSlider.gameObject);
		friendly.healthSliderImage = Make<Image> ("Fill", healthGroup);
		friendly.healthText = Make<Text> ("Text", healthGroup);
		// The hunt sensor is a child with FriendlyTarget and a 1.5 radius trigger sphere.
		friendly.huntSensor = Obj ("Hunt Sensor", friendly.gameObject);
		Add<FriendlyTarget> (friendly.huntSensor);
		SphereCollider sensor = Add<SphereCollider> (friendly.huntSensor);
		sensor.isTrigger = true;
		sensor.radius = 1.5f;
		Add<AudioSource> (friendly.gameObject);
		Add<NavMeshAgent> (friendly.gameObject);
		Events (friendly.gameObject, "Entry", "Spawned");
		// Two colliders on the friendly itself: a trigger sphere and a solid 0.5 box.
		Add<SphereCollider> (friendly.gameObject).isTrigger = true;
		Add<BoxCollider> (friendly.gameObject).size = new Vector3 (0.5f, 0.5f, 0.5f);

		Bear bear = At (Make<Bear> ("Bear", null), 0.5f, 0.3f, 1f);
		bear.tag = "Bear";
		// The bear follows at 1 and attacks at 3.
		bear.followSpeed = 1f;
		bear.attackSpeed = 3f;
		bear.walkingTrailHolder = Make<ParticleSystem> ("Trail", bear.gameObject).gameObject;
		// The bear's NavMeshAgent starts disabled, like the shot's.
		Add<NavMeshAgent> (bear.gameObject).enabled = false;
		Add<Animator> (bear.gameObject);
		Add<Rigidbody> (bear.gameObject);
		Add<BoxCollider> (bear.gameObject).size = new Vector3 (0.6f, 0.6f, 0.6f);
		// BearAttack sits on a child with a trigger sphere of radius 2, wider than the friendly's
		// 1.5 hunt sensor.
		BearAttack attack = Make<BearAttack> ("Bear Sense", bear.gameObject);
		Add<AudioSource> (attack.gameObject);
		SphereCollider sense = Add<SphereCollider> (attack.gameObject);
		sense.isTrigger = true;
		sense.radius = 2f;
	}
}
