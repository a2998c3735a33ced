/*
 * End-to-end tests of play inside a level. Each test starts a new player through Game.Start or
 * Game.Level, loads a level, and drives time with Scenes.Play, PlayerLoop.Step or Game.Until. It
 * shoots with Scenes.Fire or calls game methods directly, then checks state on ItemManager, the
 * player's components, Constants.control, DBManager and MadLevelProfile. Constants.control and the
 * tag lookups are global, so the tests rely on Game.cs turning off parallel runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;
using SIS;
using Xunit;

public class LevelTests
{
	/// <summary>A level with no voxie and no waypoints, past its intro, with its spawners gone: the enemies are the test's own.</summary>
	static ItemManager Plain ()
	{
		// Game.Level begins with Game.Start, so each caller gets a fresh save folder. The spawners
		// are removed at once, so the only enemies are those placed by Game.Enemy.
		ItemManager items = Quiet (Game.Level ("Zombie Level 1"));
		// The extra 0.2 s gets past the intro pause. The first test below shows paused as true on
		// load and false 0.2 s later.
		Scenes.Play (0.2f);
		return items;
	}

	static ItemManager Quiet (ItemManager items)
	{
		// Only the spawners' GameObjects are destroyed. The items.spawners array keeps its
		// entries, and Game.Enemy still reads spawners[0].enemy[0] from it as the enemy prefab.
		foreach (EnemyManager spawner in items.spawners) {
			Object.Destroy (spawner.gameObject);
		}
		return items;
	}

	/// <summary>
	/// The "Player" object is looked up on every call, so after a level reload these properties
	/// reach the new player and not a destroyed one.
	/// </summary>
	static PlayerAim Aim { get { return GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerAim> (); } }

	static PlayerHealth Health { get { return GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth> (); } }

	static GameObject Drop (GameObject prefab, float x, float z)
	{
		GameObject item = (GameObject)Object.Instantiate (prefab, new Vector3 (x, 0.5f, z), Quaternion.identity);
		// This runs 0.15 s of frames before the caller fires at the item's position.
		Scenes.Play (0.15f);
		return item;
	}

	static int Tagged (string tag)
	{
		// Only the current count of tagged objects is returned. It is used for enemies, coins and
		// power-up items.
		return GameObject.FindGameObjectsWithTag (tag).Length;
	}

	[Fact]
	public void AWorldsFirstLevelPausesForItsCameraIntroThenShowsTheHud ()
	{
		ItemManager items = Game.Level ("Zombie Level 1");
		Assert.True (Constants.control.paused);
		// On load, the first level of a world is paused with the camera's "Zombie" intro flag set
		// and the score HUD at alpha 0.
		Assert.True (items.mainCamera.GetComponent<Animator> ().GetBool ("Zombie"));
		Assert.Equal (0, items.ScoreGroup.GetComponent<CanvasGroup> ().alpha);
		Scenes.Play (0.2f);
		Assert.False (Constants.control.paused);
		Assert.Equal (1, items.ScoreGroup.GetComponent<CanvasGroup> ().alpha);
		Assert.Equal ("Score 20 points", items.star1Description);
		// The volume is between 0.01 and 0.5 at 0.2 s and reaches 1 by 2.7 s, so the music rises
		// during the intro.
		Assert.InRange (items.audioSource.volume, 0.01f, 0.5f);
		Assert.False (items.tutManager.arrow.activeSelf);
		Scenes.Play (2.5f);
		Assert.True (items.tutManager.arrow.activeSelf);
		Assert.Equal (1f, items.audioSource.volume);
		// The cannon's Animator must be the first Animator among the player's children.
		Assert.Equal (Aim.cannonAnim, Aim.transform.GetComponentsInChildren<Animator> () [0]);
		Assert.True (Aim.cannonAnim.GetBool ("Intro"));
	}

	[Fact]
	public void ZombieLevelFourGivesAFreeBear ()
	{
		Game.Level ("Zombie Level 4");
		// Loading level 4 from a new save sets the "bear" player data to 1 and hasBear to true.
		Assert.Equal (1, DBManager.GetPlayerData ("bear").AsInt);
		Assert.True (Constants.control.hasBear);
	}

	[Fact]
	public void TheCannonTurnsWithinItsLimitAndFiresOneShotPerReleaseThenReloads ()
	{
		Plain ();
		Transform[] parts = Aim.transform.GetComponentsInChildren<Transform> ();
		Assert.Contains (parts, t => t.name == "Cannon0");
		Assert.Contains (parts, t => t.name == "VoxGuy" && t.parent.name == "VoxieHolder");
		Scenes.Fire (new Vector3 (10, 0, 1));
		// Fire at (10, 0, 1) would face atan2(10, 1) ≈ 84.3°. The turn stops at 60, so 60 is the
		// limit.
		Assert.Equal (60, Aim.transform.eulerAngles.y, 2);
		// A new player's full ammo is 5, so one shot leaves 4.
		Assert.Equal (4, Aim.ammo);
		Assert.Single (Object.FindObjectsOfType<Shot> ());
		Scenes.Fire (new Vector3 (-2, 0, 8));
		// For (-2, 0, 8), atan2(-2, 8) = -14.04°. It reads back as 345.96 because eulerAngles lie
		// in 0..360.
		Assert.Equal (360 - 14.04f, Aim.transform.eulerAngles.y, 1);
		Assert.Equal (3, Aim.ammo);
		Scenes.Play (0.6f);
		// After 0.6 s both spent shots are back, and the slider's value is 5, so value / 5 is 1.
		Assert.Equal (5, Aim.ammo);
		Assert.Equal (1, Aim.ammoSlider.value / 5);
	}

	[Fact]
	public void EnemiesSpawnLandWalkShowTheirHealthDieDropAndSink ()
	{
		ItemManager items = Game.Level ("Zombie Level 3");
		// Level 3 keeps its spawners. The test waits up to 5 s for the first enemy.
		Assert.True (Game.Until (() => Tagged ("Enemy") > 0, 5f));
		EnemyMovement enemy = GameObject.FindGameObjectWithTag ("Enemy").GetComponent<EnemyMovement> ();
		Scenes.Play (0.5f);
		Assert.True (enemy.nav.enabled);
		float z = enemy.transform.position.z;
		Scenes.Play (1f);
		// The spawned enemy walks toward smaller z.
		Assert.True (enemy.transform.position.z < z);
		Assert.Equal (1, Tagged ("Enemy"));
		enemy.enemyHealth.DamageEnemy (1);
		Scenes.Play (0.1f);
		Assert.Equal (1f, enemy.enemyHealth.fill.GetComponent<CanvasRenderer> ().GetAlpha ());
		Assert.Equal (Color.yellow, enemy.enemyHealth.fill.color);
		// After one point of damage the enemy is still alive and counted, with its bar shown at
		// alpha 1 and a yellow fill. The second point kills it, so this enemy has 2 health.
		Assert.Equal (8, items.enemiesRemaining);
		enemy.enemyHealth.DamageEnemy (1);
		Scenes.Play (0.3f);
		Assert.Equal ("7", items.enemiesRemainingText.text);
		Assert.Equal (1, Constants.control.killCount);
		// The dead body sinks below the height of 0.3.
		Assert.True (enemy.transform.position.y < 0.3f);
		Scenes.Play (2.5f);
		// Unity's == makes a destroyed object equal null, so this checks that the body is removed
		// within 2.5 s more.
		Assert.True (enemy == null);
		Assert.True (Game.Until (() => Tagged ("Enemy") > 1, 10f));
		// An enemy placed by hand at (0, -0.5) must still find a path within 0.5 s.
		EnemyMovement past = Game.Enemy (0, -0.5f);
		Scenes.Play (0.5f);
		Assert.True (past.nav.hasPath);
	}

	[Fact]
	public void HitsInOneFrameLandAsOneHitAndEachShotStopsTheEnemy ()
	{
		Plain ();
		EnemyMovement enemy = Game.Enemy (0, 8);
		enemy.enemyHealth.health = 10;
		// Health is set to 10 so the hits below cannot kill.
		enemy.enemyHealth.currentHealth = 10;
		enemy.enemyHealth.DamageEnemy (1);
		enemy.enemyHealth.DamageEnemy (2);
		PlayerLoop.Step (0.05f);
		// Two calls in one frame both take away health (10 − 1 − 2 = 7), but they count as one hit
		// for the combo.
		Assert.Equal (7, enemy.enemyHealth.currentHealth);
		Assert.Equal (1, Constants.control.comboCount);
		// The loop runs twice to show that a later shot stops the enemy again. Speed is 0 by 0.2 s
		// after the hit and back to enemy.speed 1 s later.
		for (int i = 0; i < 2; i++) {
			Scenes.Fire (enemy.transform.position);
			// Until waits for the shot to reach the enemy.
			Assert.True (Game.Until (() => enemy.hit, 1f));
			Scenes.Play (0.2f);
			Assert.Equal (0, enemy.nav.speed);
			Scenes.Play (1f);
			Assert.Equal (enemy.speed, enemy.nav.speed);
		}
	}

	[Fact]
	public void TheDropTableFallsBackToCoinsAndGivesEachBand ()
	{
		ItemManager items = Plain ();
		items.enemiesRemaining = 1;
		items.canSpawnItem = true;
		items.spawnItem (Vector3.zero);
		// With one enemy left, spawnItem leaves canSpawnItem true.
		Assert.False (items.canSpawnItem == false);
		items.enemiesRemaining = 9;
		// Every power-up is marked unavailable, so 60 drops may give only coins or other
		// non-power-up items.
		Constants.control.machineGunAvailable = Constants.control.smartShotAvailable = Constants.control.freezerAvailable = Constants.control.firewallAvailable = Constants.control.heartAvailable = false;
		for (int i = 0; i < 60; i++) {
			// canSpawnItem is set again before each call because a drop may clear it.
			items.canSpawnItem = true;
			items.spawnItem (new Vector3 (0, 0, 9));
		}
		Assert.Equal (0, Tagged ("MachineGun") + Tagged ("SmartShotItem") + Tagged ("Freezer") + Tagged ("FirewallItem") + Tagged ("HeartItem"));
		Assert.True (Tagged ("Coin") > 10);
		Constants.control.machineGunAvailable = Constants.control.smartShotAvailable = Constants.control.freezerAvailable = Constants.control.firewallAvailable = true;
		// While the machine gun is on, 30 drops add no bomb.
		Constants.control.machineGunOn = true;
		int bombs = Tagged ("Bomb");
		for (int i = 0; i < 30; i++) {
			items.canSpawnItem = true;
			items.spawnItem (new Vector3 (0, 0, 9));
		}
		Assert.Equal (bombs, Tagged ("Bomb"));
		Constants.control.machineGunOn = false;
		for (int i = 0; i < 200; i++) {
			items.canSpawnItem = true;
			// The onscreen flags are cleared on each pass so that an item already dropped does not
			// block its kind. The heart stays unavailable from above.
			Constants.control.machineGunItemOnscreen = Constants.control.smartShotItemOnscreen = Constants.control.firewallItemOnscreen = false;
			items.spawnItem (new Vector3 (0, 0, 9));
		}
		Assert.True (Tagged ("MachineGun") > 0 && Tagged ("SmartShotItem") > 0 && Tagged ("Freezer") > 0 && Tagged ("FirewallItem") > 0);
	}

	[Fact]
	public void AKillScoresPointsTimesComboAndAMissClearsTheCombo ()
	{
		ItemManager items = Plain ();
		// The enemy is at z = 6 and walks toward the player. The two shots at z = 5.5 and then 5
		// both hit it.
		Game.Enemy (0, 6);
		Scenes.Fire (new Vector3 (0, 0, 5.5f));
		Scenes.Play (0.2f);
		Scenes.Fire (new Vector3 (0, 0, 5f));
		Scenes.Play (0.8f);
		// Two hits in a row give combo 2 and a score of 20.
		Assert.Equal (20, items.score);
		Assert.Equal ("COMBO X 2", items.comboText.text);
		// A shot at (2, 0, 6) misses and must bring the combo back to 0 and empty its text.
		Scenes.Fire (new Vector3 (2, 0, 6));
		Assert.True (Game.Until (() => Constants.control.comboCount == 0, 3f));
		Assert.Equal ("", items.comboText.text);
	}

	[Fact]
	public void ACoinShotAddsTheDoublerUncollectedCoinsLeaveAndTheLevelsCoinsAreSaved ()
	{
		ItemManager items = Plain ();
		// By the test's rule, the coin adds coinDoubler, 2, to the new player's coins, giving 302
		// below.
		Constants.control.coinDoubler = 2;
		GameObject coin = Drop (items.coin, 1, 5);
		Scenes.Fire (coin.transform.position);
		Scenes.Play (0.8f);
		Assert.Equal (302, Constants.control.coins);
		Assert.Equal ("302", items.coinText.text);
		GameObject left = Drop (items.coin, -1, 5);
		// A coin that is not shot is gone within 6.5 s.
		Scenes.Play (6.5f);
		Assert.True (left == null);
		// With no enemies left the level ends and saves its coins to the "Coins" funds.
		items.enemiesRemaining = 0;
		Scenes.Play (0.1f);
		Assert.Equal (302, DBManager.GetFunds ("Coins"));
	}

	[Fact]
	public void TheMachineGunFiresWhileHeldWithoutAmmoAndRunsOut ()
	{
		ItemManager items = Plain ();
		GameObject gun = Drop (items.machineGunItem, 0, 5);
		Scenes.Fire (gun.transform.position);
		Scenes.Play (1f);
		Assert.True (Constants.control.machineGunOn);
		int shots = Object.FindObjectsOfType<Shot> ().Length;
		// The second argument holds fire for 0.9 s. That gives at least 5 new shots while ammo
		// stays full.
		Scenes.Fire (new Vector3 (3, 0, 14), 0.9f);
		Assert.True (Object.FindObjectsOfType<Shot> ().Length >= shots + 5);
		Assert.Equal (Aim.fullAmmo, Aim.ammo);
		Assert.StartsWith ("UNLIMITED: ", items.ammoText.text);
		// The timer image turns yellow, then red, then the gun goes off, each step within 2 s.
		Assert.True (Game.Until (() => items.machineGunTimeSliderImage.color == Color.yellow, 2f));
		Assert.True (Game.Until (() => items.machineGunTimeSliderImage.color == Color.red, 2f));
		Assert.True (Game.Until (() => !Constants.control.machineGunOn, 2f));
		Assert.False (Aim.machineGun && Constants.control.machineGunOn);
	}

	[Fact]
	public void SmartShotsSeekEnemiesFirstThenObstaclesWithDoubleDamageUntilTheCountRunsOut ()
	{
		ItemManager items = Plain ();
		GameObject item = Drop (items.smartAmmoItem, 0, 4);
		Scenes.Fire (item.transform.position);
		Scenes.Play (0.5f);
		Assert.True (Constants.control.smartShotOn);
		Assert.Equal ("SMART 5", items.ammoText.text);
		EnemyMovement enemy = Game.Enemy (-2, 9);
		// The shot aims at (-3, 0, 6), away from the enemy at (-2, 9), so killing it shows the
		// shot seeks.
		Scenes.Fire (new Vector3 (-3, 0, 6));
		Assert.True (Game.Until (() => enemy.enemyHealth.isDead, 3f));
		Assert.Equal (4, items.smartAmmoQuantity);
		Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle> ();
		Scenes.Fire (new Vector3 (0, 0, 6));
		// With no enemy left the shot goes to obstacles. The sum must fall below 8, the total of
		// two untouched obstacles if each starts at 4 like the crate, which has 3 after one normal
		// hit.
		Assert.True (Game.Until (() => obstacles [0].health + obstacles [1].health < 8, 3f));
		// Four more shots use up the remaining 4 smart shots. Normal ammo is then full.
		for (int i = 0; i < 4; i++) {
			Scenes.Fire (new Vector3 (0, 0, 6));
			Scenes.Play (1.5f);
		}
		Assert.False (Constants.control.smartShotOn);
		Assert.Equal (Aim.fullAmmo, Aim.ammo);
	}

	[Fact]
	public void TheFreezerStopsEveryLiveEnemyForTheFreezeTime ()
	{
		ItemManager items = Plain ();
		EnemyMovement[] enemies = { Game.Enemy (-1, 10), Game.Enemy (1, 10) };
		GameObject freezer = Drop (items.freezer, 0, 4);
		Scenes.Fire (freezer.transform.position);
		Scenes.Play (0.5f);
		// The position is sampled 0.5 s after pickup. It must be unchanged 1 s later while frozen.
		Vector3 at = enemies [0].transform.position;
		Scenes.Play (1f);
		Assert.All (enemies, e => Assert.True (e.frozen));
		Assert.Equal (at, enemies [0].transform.position);
		// Assert.Same checks that the renderer now holds the frozenMaterial object itself.
		Assert.Same (enemies [1].enemyHealth.frozenMaterial, enemies [1].enemyHealth.enemyModel.GetComponent<Renderer> ().material);
		// After 2 s more the freeze has ended and the enemy walks on toward smaller z.
		Scenes.Play (2f);
		Assert.False (enemies [0].frozen);
		Assert.True (enemies [0].transform.position.z < at.z);
	}

	[Fact]
	public void TheFirewallKillsEachEnemyThatTouchesItForThatEnemysHealthAndBreaksAtZero ()
	{
		ItemManager items = Plain ();
		GameObject item = Drop (items.firewallItem, 0, 4);
		Scenes.Fire (item.transform.position);
		Scenes.Play (0.5f);
		FireWall wall = Object.FindObjectOfType<FireWall> ();
		Assert.True (Constants.control.firewallOn);
		// The enemy starts at z = 5, just past the wall dropped at z = 4, and must die on touching
		// it.
		EnemyMovement enemy = Game.Enemy (0, 5);
		Assert.True (Game.Until (() => enemy.enemyHealth.isDead, 5f));
		Assert.Equal (3, wall.health);
		Assert.Equal (Color.green, wall.healthImage.color);
		// Two more enemies must take the wall's remaining 3 health to zero within 6 s, which
		// destroys it and turns firewallOn off.
		Game.Enemy (0.5f, 5);
		Game.Enemy (-0.5f, 5);
		Assert.True (Game.Until (() => wall == null, 6f));
		Assert.False (Constants.control.firewallOn);
	}

	[Fact]
	public void AHeartRaisesThePlayersHealthByOne ()
	{
		ItemManager items = Plain ();
		// The player starts at 10. A loss of 4 leaves 6 with a green bar, and 2 more leave 4 with
		// a yellow bar.
		Health.TakeDamage (4);
		Assert.Equal (Color.green, Health.fill.color);
		Health.TakeDamage (2);
		Assert.Equal (Color.yellow, Health.fill.color);
		GameObject heart = Drop (items.heartItem, 0, 4);
		Scenes.Fire (heart.transform.position);
		Scenes.Play (0.5f);
		// The heart raises 4 to 5 and clears heartOnscreen.
		Assert.Equal (5, Health.currentHealth);
		Assert.False (Constants.control.heartOnscreen);
	}

	[Fact]
	public void AShotBombCountsDownAndExplodesOnceHurtingWhatIsInTheBlast ()
	{
		ItemManager items = Plain ();
		// From the bomb at (0, 7), near is about 2.15 away and far about 7.6, so only near lies in
		// the blast.
		EnemyMovement near = Game.Enemy (0.8f, 9), far = Game.Enemy (-3, 14);
		GameObject bombItem = Drop (items.bombItem, 0, 7);
		Bomb bomb = bombItem.GetComponentInChildren<Bomb> ();
		Scenes.Fire (bomb.transform.position);
		Assert.True (Game.Until (() => bomb.counter.enabled, 1.5f));
		Scenes.Play (0.05f);
		// Once the counter is shown, it reads "2" after one more frame.
		Assert.Equal ("2", bomb.counter.text);
		Assert.True (Game.Until (() => bomb.exploded, 3f));
		Scenes.Play (0.3f);
		// 0.3 s after the explosion the particle system holds 10 particles.
		Assert.Equal (10, bomb.explosion.particleCount);
		Assert.True (near.enemyHealth.isDead);
		Assert.False (far.enemyHealth.isDead);
		// Only one bomb counts, and a prompt is shown.
		Assert.Equal (1, items.bombCount);
		Assert.True (items.promptAnim.GetBool ("Show"));
		Scenes.Play (0.5f);
		Assert.True (bomb == null);
	}

	[Fact]
	public void ObstaclesShowHealthFlashBreakScoreAndPushNearbyBodies ()
	{
		ItemManager items = Plain ();
		Obstacle crate = GameObject.Find ("Crate").GetComponent<Obstacle> ();
		GameObject barrel = GameObject.Find ("Barrel");
		Vector3 at = barrel.transform.position;
		Scenes.Fire (crate.transform.position);
		// One normal hit takes the crate from 4 to 3 health.
		Assert.True (Game.Until (() => crate.health == 3, 1.5f));
		Scenes.Play (0.1f);
		Assert.Equal (1f, crate.fill.GetComponent<CanvasRenderer> ().GetAlpha ());
		// The hit shows the crate's health bar and tints its material away from white.
		Assert.NotEqual (Color.white, crate.GetComponent<Renderer> ().material.color);
		// Four more hits destroy the crate. That counts one obstacle, moves the nearby barrel and
		// hides the "Hidden Wall" renderer.
		for (int i = 0; i < 4; i++) {
			Scenes.Fire (crate.transform.position);
			Scenes.Play (1f);
		}
		Assert.True (crate == null);
		Assert.Equal (1, items.obstacleCount);
		Assert.NotEqual (at, barrel.transform.position);
		Assert.False (GameObject.Find ("Hidden Wall").GetComponent<MeshRenderer> ().enabled);
	}

	[Fact]
	public void TheFriendlyVoxieWalksHomeOrDiesToHuntingEnemies ()
	{
		ItemManager items = Quiet (Game.Level ("Zombie Level 2"));
		FriendlyMovement friendly = Game.Find<FriendlyMovement> ();
		// Level 2 has a friendly voxie that reaches home within 20 s. Then it reads "YAY!" and
		// loses its tag.
		Assert.True (Game.Until (() => items.voxieHome, 20f));
		Assert.Equal ("YAY!", friendly.healthText.text);
		Assert.Equal ("Untagged", friendly.tag);

		// A second Game.Level starts a new save and reloads the level for the hunting case.
		items = Game.Level ("Zombie Level 2");
		friendly = Game.Find<FriendlyMovement> ();
		Scenes.Play (1f);
		GameObject prefab = items.spawners [0].enemy [0];
		// A copy of the enemy prefab is put 1 unit behind the voxie (z − 1) and told to hunt, so
		// it must attack the voxie and kill it.
		EnemyMovement hunter = ((GameObject)Object.Instantiate (prefab, friendly.transform.position + new Vector3 (0, 0, -1), Quaternion.identity)).GetComponent<EnemyMovement> ();
		hunter.willHunt = true;
		// The voxie's health starts at 6 or less and must drop below 6 within 4 s.
		Assert.True (Game.Until (() => friendly.health < 6, 4f));
		Assert.Same (friendly.gameObject, hunter.attackee);
		Assert.True (Game.Until (() => friendly.isDead, 10f));
		Assert.Equal ("OH NO!", friendly.healthText.text);
	}

	[Fact]
	public void TheBearFollowsTheVoxieKillsANearEnemyAndGoesHomeWithIt ()
	{
		Game.Start ();
		// hasBear is set before the level loads, so the level starts with the bear.
		Constants.control.hasBear = true;
		MadLevel.LoadLevelByName ("Zombie Level 2");
		Scenes.Load ();
		Bear bear = Game.Find<Bear> ();
		Scenes.Play (1f);
		Assert.True (bear.agent.enabled);
		Assert.True (Game.Items.promptAnim.GetBool ("Show"));
		// The enemy is placed 1 unit off the bear on both x and z, in its reach.
		EnemyMovement enemy = Game.Enemy (bear.transform.position.x + 1f, bear.transform.position.z + 1f);
		Assert.True (Game.Until (() => enemy.enemyHealth.isDead, 3f));
		Assert.True (Game.Until (() => bear.done, 20f));
		Assert.True (Game.Items.voxieHome);
	}

	[Fact]
	public void AnEnemyAtThePlayerHurtsThePlayerUntilTheLevelIsLost ()
	{
		Plain ();
		EnemyMovement enemy = Game.Enemy (0, 3);
		// An enemy at z = 3 reaches the player and hurts them within 6 s. Repeated hurts end the
		// game within 20 s as a loss.
		Assert.True (Game.Until (() => Health.currentHealth < 10, 6f));
		Assert.True (Game.Until (() => Constants.control.gameOver, 20f));
		Assert.False (Constants.control.levelComplete);
		Assert.True (Health.isDead);
	}

	[Fact]
	public void PauseStopsTheGameAndResumeStartsIt ()
	{
		ItemManager items = Plain ();
		Game.Find<PauseButton> ().PauseGame ();
		Scenes.Play (0.1f);
		Assert.True (items.pauseMenu.activeSelf);
		// Pausing sets timeScale to 0. Level 1's second goal reads 60 points.
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("Score 60 points", items.Star2PauseText.text);
		Game.Find<ResumeButton> ().ResumeGame ();
		Scenes.Play (0.1f);
		Assert.False (Constants.control.paused);
		Assert.Equal (1, Time.timeScale);
	}

	static void Win (ItemManager items, int score)
	{
		// This sets the score and makes a placed enemy the last one. enemiesRemaining is
		// overwritten to 1 after Game.Enemy raised it. The 2 damage kills that enemy, and 0.2 s
		// lets the level end as a win.
		items.score = score;
		EnemyMovement enemy = Game.Enemy (0, 5);
		items.enemiesRemaining = 1;
		enemy.enemyHealth.DamageEnemy (2);
		Scenes.Play (0.2f);
	}

	[Fact]
	public void AVoxieIsSoldOnlyAfterALevelBringsItHome ()
	{
		Game.Start ();
		IAPManager.PurchaseProduct ("VoxBunny");
		// A new player has 30 gems. Buying a voxie before it is brought home is refused and costs
		// nothing.
		Assert.Equal ("Bring VoxBunny home first!", ShopManager.GetInstance ().message.text);
		Assert.Equal (30, DBManager.GetFunds ("Gems"));
		MadLevel.LoadLevelByName ("Zombie Level 2");
		Scenes.Load ();
		ItemManager items = Quiet (Game.Items);
		// 16 s lets level 2's voxie walk home before the win.
		Scenes.Play (16f);
		Win (items, 70);
		MadLevel.LoadLevelByName ("Level Select");
		Scenes.Load ();
		IAPManager.PurchaseProduct ("VoxBunny");
		// After the voxie is home, the purchase costs 5 gems (30 → 25) and unlocks it.
		Assert.Equal (25, DBManager.GetFunds ("Gems"));
		Assert.Contains ("VoxBunny", Constants.control.unlockedVoxies);
	}

	[Fact]
	public void AWonLevelSavesItsStarsScoreCoinsAndCompletionAndOffersTheNextLevel ()
	{
		ItemManager items = Quiet (Game.Level ("Zombie Level 2"));
		Scenes.Play (16f);
		// timeSinceLastAd of 300 makes the end screen offer free gems.
		Constants.control.timeSinceLastAd = 300;
		Win (items, 70);
		Assert.True (Constants.control.levelComplete);
		Assert.True (MadLevelProfile.GetLevelBoolean ("Zombie Level 2", "star_1"));
		// The score of 70 passes level 2's first goal but not its second, which the menu test
		// shows as 80.
		Assert.False (MadLevelProfile.GetLevelBoolean ("Zombie Level 2", "star_2"));
		Assert.Equal (70, MadLevelProfile.GetLevelInteger ("Zombie Level 2", "score"));
		Assert.True (MadLevelProfile.GetLevelBoolean ("Zombie Level 2", "completed"));
		Assert.False (MadLevelProfile.IsLocked ("Zombie Level 3"));
		Assert.Equal (1, DBManager.GetPlayerData ("level").AsInt);
		Assert.Equal (1, Game.Find<NextLevelButton> ().GetComponent<CanvasGroup> ().alpha);
		Assert.True (Game.Find<fireworks> ().GetComponent<AudioSource> ().isPlaying);
		Assert.Equal ("FREE GEMS!", items.tipTitle.text);
		Assert.False (items.GameOverGroup.GetComponent<Animator> ().GetBool ("Show"));
		// The game-over panel is shown only after 2 s more.
		Scenes.Play (2f);
		Assert.True (items.GameOverGroup.GetComponent<Animator> ().GetBool ("Show"));
		// The stub ad finishes inside Show, so the 5 gems (30 → 35) arrive at once and the gem
		// button hides.
		Game.Find<GemGameButton> ().ShowAd ();
		Assert.Equal (35, DBManager.GetFunds ("Gems"));
		Assert.False (items.gemButton.activeSelf);
	}

	[Fact]
	public void ALostLevelFailsAndHidesALockedNextLevelAndTheLastLevelHasNoNext ()
	{
		ItemManager items = Quiet (Game.Level ("Zombie Level 3"));
		// 20 damage is more than the player's 10 health, so the level is lost.
		Health.TakeDamage (20);
		Scenes.Play (0.2f);
		Assert.False (Constants.control.levelComplete);
		Assert.True (items.levelStatusText.GetComponent<Animator> ().GetBool ("Failed"));
		// Level 4 is still locked after losing level 3, so the next button is hidden.
		Assert.Equal (0, Game.Find<NextLevelButton> ().GetComponent<CanvasGroup> ().alpha);
		Assert.Contains (items.tipText.text, items.tipText.GetComponent<Tips> ().tips);

		items = Quiet (Game.Level ("Zombie Level 4"));
		// Winning level 4 with a score of 10 still completes it, but the next button stays hidden.
		Win (items, 10);
		Assert.True (Constants.control.levelComplete);
		Assert.Equal (0, Game.Find<NextLevelButton> ().GetComponent<CanvasGroup> ().alpha);
	}

	[Fact]
	public void APlayerWhoDiesAsTheLastEnemyFallsLoses ()
	{
		ItemManager items = Plain ();
		EnemyMovement enemy = Game.Enemy (0, 5);
		items.enemiesRemaining = 1;
		enemy.enemyHealth.DamageEnemy (2);
		// The last enemy's death and the player's death fall in the same 0.2 s. The loss wins, and
		// the level is not marked completed.
		Health.TakeDamage (20);
		Scenes.Play (0.2f);
		Assert.True (Constants.control.gameOver);
		Assert.False (Constants.control.levelComplete);
		Assert.False (MadLevelProfile.GetLevelBoolean ("Zombie Level 1", "completed"));
	}

	[Fact]
	public void GoalsLightEachStarAsTheScorePassesItAndKeepAnEarlierStar ()
	{
		Game.Start ();
		// star_3 is saved before the level loads, so star3 is lit from the start while star1 is
		// not.
		MadLevelProfile.SetLevelBoolean ("Space Level 2", "star_3", true);
		MadLevel.LoadLevelByName ("Space Level 2");
		Scenes.Load ();
		ItemManager items = Game.Items;
		Scenes.Play (0.1f);
		Assert.False (items.star1);
		Assert.True (items.star3);
		// A score of 30 lights star 1 but not star 2. A score of 80 lights star 2 and shows its
		// HUD.
		items.score = 30;
		Scenes.Play (0.1f);
		Assert.True (items.star1);
		Assert.False (items.star2);
		items.score = 80;
		Scenes.Play (0.1f);
		Assert.True (items.star2);
		Assert.Equal (1f, items.Star2HUD.GetComponent<CanvasGroup> ().alpha);
	}

	[Fact]
	public void TryAgainReloadsQuitGoesToTheMenuAndNextLoadsTheNextLevel ()
	{
		ItemManager items = Plain ();
		// Losing brings up the end buttons. TryAgain reloads the same level, so the ItemManager is
		// a new object.
		Health.TakeDamage (20);
		Scenes.Play (0.2f);
		Game.Find<TryAgainButton> ().TryAgain ();
		Scenes.Load ();
		Assert.NotSame (items, Game.Items);
		Assert.Equal ("Zombie Level 1", MadLevel.currentLevelName);
		Quiet (Game.Items);
		Health.TakeDamage (20);
		Scenes.Play (0.2f);
		// NextLevel is called directly on the button after a loss on level 1 and loads level 2.
		// The menu is then reached from the pause menu's quit.
		Game.Find<NextLevelButton> ().NextLevel ();
		Scenes.Load ();
		Assert.Equal ("Zombie Level 2", MadLevel.currentLevelName);
		Game.Find<PauseButton> ().PauseGame ();
		Scenes.Play (0.1f);
		Game.Find<QuitGame> ().LoadMenu ();
		Scenes.Load ();
		Assert.NotNull (Game.Menu);
	}

	[Fact]
	public void EffectsRunAndRemoveThemselves ()
	{
		ItemManager items = Plain ();
		lightning storm = Game.Find<lightning> ();
		// The first flash is set 4 to 10 s ahead. A flash within 11 s picks a new time.
		Assert.InRange (storm.nextFlash, 4, 10);
		float first = storm.nextFlash;
		Assert.True (Game.Until (() => storm.lightningTime < 0.1f, 11f));
		Assert.NotEqual (first, storm.nextFlash);
		ClownLights lights = Game.Find<ClownLights> ();
		Texture shown = lights.GetComponent<Renderer> ().material.GetTexture ("_MainTex");
		Scenes.Play (0.5f);
		// The clown lights change texture within 0.5 s.
		Assert.NotSame (shown, lights.GetComponent<Renderer> ().material.GetTexture ("_MainTex"));
		Scenes.Fire (new Vector3 (5, 0, 14));
		// A shot creates a ShotBurst within 3 s, and that burst removes itself within 1.5 s.
		Assert.True (Game.Until (() => Game.Find<ShotBurst> () != null, 3f));
		Assert.True (Game.Until (() => Game.Find<ShotBurst> () == null, 1.5f));
		// The enemy's death burst is created directly, and its explosion must remove itself within
		// 5.5 s.
		Object.Instantiate (items.GetComponent<ItemManager> ().spawners [0].enemy [0].GetComponent<EnemyMovement> ().deathBurstHolder);
		Assert.True (Game.Until (() => Game.Find<explosion> () == null, 5.5f));
	}
}
