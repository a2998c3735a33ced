/*
 * Plays through the level scenes and prints what the game scripts report. Target chooses what to
 * shoot, Fight repeats Target, Scenes.Fire and Scenes.Play until Constants.control.gameOver is set
 * or its time budget runs out, and Hud, Powers and GameOver turn ItemManager, player and saved
 * profile values into text for Say. PlayLevels strings these into a fixed run: a fought level, a
 * next level with pause and resume, a level without shooting, a retry that lets an enemy through,
 * another level, the menu, and a Space level with VoxBunny chosen. Every level change is a button
 * call followed by Scenes.Load before scene objects are read again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;
using SIS;

public static partial class Program
{
	/// <summary>
	/// Looked up by the Manager tag on every read, so after Scenes.Load it reaches the manager of
	/// the scene just built; a held ItemManager reference has to be read again, as PlayLevels does
	/// after the first level change.
	/// </summary>
	static ItemManager Items { get { return GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> (); } }

	static string Hud ()
	{
		ItemManager items = Items;
		PlayerAim aim = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerAim> ();
		// Stars print one character each, * when earned and - when not, so star1 and star3 without
		// star2 print *-*.
		return "score " + items.score + ", combo " + Constants.control.comboCount + ", kills " + items.killCount + ", remaining " + items.enemiesRemainingText.text
			+ ", coins " + items.coinText.text + ", ammo " + aim.ammo + "/" + aim.fullAmmo + ", health " + GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth> ().currentHealth
			+ ", stars " + (items.star1 ? "*" : "-") + (items.star2 ? "*" : "-") + (items.star3 ? "*" : "-");
	}

	static bool Live (GameObject enemy)
	{
		// The health is read from a child because MakeEnemy puts EnemyHealth on the Body child,
		// not on the Enemy-tagged root.
		return enemy.GetComponentInChildren<EnemyHealth> ().currentHealth > 0;
	}

	/// <summary>What a player shoots next: a pick-up, a bomb with enemies near it, the nearest enemy, an obstacle.</summary>
	static GameObject Target ()
	{
		// Pick-ups come first, tried in this tag order; within a tag the first object whose
		// Collider is enabled wins, so one whose collider is still disabled is skipped.
		foreach (string tag in new [] { "MachineGun", "SmartShotItem", "Freezer", "FirewallItem", "HeartItem", "Coin" }) {
			foreach (GameObject item in GameObject.FindGameObjectsWithTag (tag)) {
				if (item.GetComponent<Collider> ().enabled) {
					return item;
				}
			}
		}
		GameObject[] enemies = Array.FindAll (GameObject.FindGameObjectsWithTag ("Enemy"), Live);
		foreach (GameObject bomb in GameObject.FindGameObjectsWithTag ("Bomb")) {
			// A bomb counts only while its counter Text is disabled and at least one live enemy is
			// within 4 units of it.
			if (!bomb.GetComponent<Bomb> ().counter.enabled && Array.Exists (enemies, e => Vector3.Distance (e.transform.position, bomb.transform.position) < 4f)) {
				return bomb;
			}
		}
		GameObject nearest = null;
		foreach (GameObject enemy in enemies) {
			// Smallest z wins, and the strict < keeps the earlier enemy on a tie: with live
			// enemies at z 9 and 7, the one at 7 is shot.
			if (nearest == null || enemy.transform.position.z < nearest.transform.position.z) {
				nearest = enemy;
			}
		}
		// Obstacles are tried only when no live enemy exists; with none either, Target returns
		// null and Fight just waits.
		if (nearest == null && GameObject.FindGameObjectsWithTag ("Obstacle").Length > 0) {
			nearest = GameObject.FindGameObjectsWithTag ("Obstacle") [0];
		}
		return nearest;
	}

	/// <summary>Aims and fires until the level is over; shoots only when fight is set, else waits for the enemies.</summary>
	static void Fight (bool fight)
	{
		string last = "";
		// t is a budget, not elapsed time: each pass adds 0.3 whether it played 0.3 seconds idle
		// or 0.25 after a shot, so the loop stops after about 800 passes if gameOver never turns
		// true.
		for (float t = 0; t < 240 && !Constants.control.gameOver; t += 0.3f) {
			// With fight false Target is never called, so every pass plays 0.3 seconds and the
			// enemies come to the player.
			GameObject target = fight ? Target () : null;
			if (target == null) {
				Scenes.Play (0.3f);
			} else {
				string what = target.tag == "Enemy" || target.tag == "Obstacle" || target.tag == "Bomb" ? target.name : "pick-up " + target.tag;
				// The second argument to Scenes.Fire is 0.6 while the machine gun is on and 0.05
				// otherwise.
				Scenes.Fire (target.transform.position, Constants.control.machineGunOn ? 0.6f : 0.05f);
				Scenes.Play (0.25f);
				string now = Hud ();
				// A line is printed when the HUD text changed since the last shot, or for any
				// pick-up shot, so shots that change nothing stay silent.
				if (now != last || what.StartsWith ("pick-up")) {
					Say ("shoot " + what + " at " + target.transform.position, now + Powers ());
				}
				last = now;
			}
		}
		// 2.5 more seconds pass after the loop before the caller reads the game-over panel.
		Scenes.Play (2.5f);
	}

	static string Powers ()
	{
		string powers = "";
		if (Constants.control.machineGunOn) {
			powers += ", MACHINE GUN " + Items.ammoText.text + " bar " + Items.machineGunTime.value.ToString ("0.00");
		}
		if (Constants.control.smartShotOn) {
			powers += ", " + Items.ammoText.text;
		}
		if (UnityEngine.Object.FindObjectOfType<FireWall> () != null) {
			powers += ", firewall up";
		}
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy")) {
			// Returns at the first frozen enemy, so "enemies frozen" is added once however many
			// are frozen; every Enemy-tagged object is expected to carry EnemyMovement.
			if (enemy.GetComponent<EnemyMovement> ().frozen) {
				return powers + ", enemies frozen";
			}
		}
		return powers;
	}

	static void GameOver ()
	{
		ItemManager items = Items;
		// Stars, high score and coins come from the saved profile and the shop database, not the
		// HUD, so they show what the level saved by the time it ended. The next level button is
		// found by the tag LevelScene gives it.
		Say ("game over " + MadLevel.currentLevelName, (Constants.control.levelComplete ? "WON" : "LOST") + ", " + items.gameOverScoreText.text + ", stars saved "
			+ MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_1") + "/" + MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_2") + "/" + MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, "star_3")
			+ ", high score " + MadLevelProfile.GetLevelInteger (MadLevel.currentLevelName, "score") + ", coins saved " + DBManager.GetFunds ("Coins")
			+ ", next level button alpha " + GameObject.FindGameObjectWithTag ("NextLevelButton").GetComponent<CanvasGroup> ().alpha
			+ ", tip \"" + items.tipTitle.text + " " + items.tipText.text.Replace ("\n", " ") + "\", panel " + items.GameOverGroup.GetComponent<Animator> ().GetBool ("Show"));
	}

	/// <summary>Waits, not shooting, until an enemy reaches the cannon and hits it.</summary>
	static void LetOneThrough ()
	{
		PlayerHealth health = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth> ();
		// No time limit: it returns only once currentHealth differs from health, playing 0.3
		// seconds per check.
		while (health.currentHealth == health.health) {
			Scenes.Play (0.3f);
		}
		Say ("an enemy reaches the player", "health " + health.currentHealth + "/" + health.health + ", fill " + health.fill.color + ", camera PlayerHit " + Items.mainCamera.GetComponent<Animator> ().GetBool ("PlayerHit"));
	}

	static void PlayLevels ()
	{
		ItemManager items = Items;
		Say ("level start " + MadLevel.currentLevelName, "paused " + Constants.control.paused + ", camera trigger Zombie " + items.mainCamera.GetComponent<Animator> ().GetBool ("Zombie")
			+ ", HUD alpha " + items.ScoreGroup.GetComponent<CanvasGroup> ().alpha);
		// Stepped in this order: 0.2 seconds after the intro, then 2 more for the tutorial arrow.
		Scenes.Play (0.2f);
		Say ("after the intro", "paused " + Constants.control.paused + ", HUD alpha " + items.ScoreGroup.GetComponent<CanvasGroup> ().alpha + ", cannon " + Constants.control.PlayerCannon
			+ " with " + Constants.control.PlayerVoxie + ", tutorial arrow " + items.tutManager.arrow.activeSelf);
		Scenes.Play (2f);
		Say ("tutorial", "arrow shown " + items.tutManager.arrow.activeSelf);
		Fight (true);
		GameOver ();

		// Each level change is a button method, then Scenes.Load, then reads of the new scene.
		UnityEngine.Object.FindObjectOfType<NextLevelButton> ().NextLevel ();
		Scenes.Load ();
		Scenes.Play (1f);
		// items is refreshed so the reads below use the manager of the level just loaded.
		items = Items;
		Say ("next level " + MadLevel.currentLevelName, "voxie " + items.VoxieName + ", bears left " + DBManager.GetPlayerData ("bear").AsInt + ", hasBear " + Constants.control.hasBear);
		Scenes.Play (3f);
		// Pause and resume each get 0.2 seconds before Constants.control.paused and Time.timeScale
		// are read.
		UnityEngine.Object.FindObjectOfType<PauseButton> ().PauseGame ();
		Scenes.Play (0.2f);
		Say ("pause", "menu shown " + items.pauseMenu.activeSelf + ", paused " + Constants.control.paused + ", timeScale " + Time.timeScale + ", " + items.pauseScoreText.text + ", coins " + items.pauseCoinsText.text
			+ ", goals [" + items.Star1PauseText.text + "; " + items.Star2PauseText.text + "; " + items.Star3PauseText.text + "]");
		UnityEngine.Object.FindObjectOfType<ResumeButton> ().ResumeGame ();
		Scenes.Play (0.2f);
		Say ("resume", "paused " + Constants.control.paused + ", timeScale " + Time.timeScale);
		Fight (true);
		FriendlyMovement friendly = UnityEngine.Object.FindObjectOfType<FriendlyMovement> ();
		Bear bear = UnityEngine.Object.FindObjectOfType<Bear> ();
		Say ("voxie and bear", "voxie home " + items.voxieHome + (friendly != null ? " \"" + friendly.healthText.text + "\"" : " (gone)") + ", bear " + (bear != null ? "done " + bear.done : "gone")
			+ ", level data " + DBManager.GetPlayerData ("level").AsInt);
		GameOver ();

		UnityEngine.Object.FindObjectOfType<NextLevelButton> ().NextLevel ();
		Scenes.Load ();
		Say ("next level " + MadLevel.currentLevelName, "the player does not shoot");
		// Fight(false) never shoots, so this level ends when the game sets gameOver or when the
		// budget is spent.
		Fight (false);
		GameOver ();
		UnityEngine.Object.FindObjectOfType<TryAgainButton> ().TryAgain ();
		Scenes.Load ();
		Say ("try again", MadLevel.currentLevelName + " reloaded, gameOver " + Constants.control.gameOver + ", " + Hud ());
		// After the retry the run waits for an enemy to hit the player before fighting again.
		LetOneThrough ();
		Fight (true);
		GameOver ();
		UnityEngine.Object.FindObjectOfType<NextLevelButton> ().NextLevel ();
		Scenes.Load ();
		Say ("next level " + MadLevel.currentLevelName, Hud ());
		Fight (true);
		GameOver ();
		UnityEngine.Object.FindObjectOfType<QuitGame> ().LoadMenu ();
		Scenes.Load ();
		Say ("quit", "scene " + MadLevel.currentLevelName + ", " + Screen ());
		// Back in the menu, VoxBunny is bought and chosen before a Space level is played.
		Buy ("VoxBunny");
		Choose ("VoxBunny", "VoxBunny");
		Scenes.Play (1f);
		Say ("menu voxies", string.Join (", ", Array.ConvertAll (Menu.GetComponentsInChildren<FriendlyMenuMovement> (), v => v.voxieName + " at " + v.transform.position)));
		Nav ("Worlds");
		// The swipe comes before Levels because ClickLevel searches the level select screen of
		// Constants.control.currentWorld, which the swipe changes.
		Swipe (400, 200);
		Nav ("Levels");
		ClickLevel ("Space Level 1");
		Menu.NavButtonClicked ("Play");
		Scenes.Load ();
		Say ("level start " + MadLevel.currentLevelName, "paused " + Constants.control.paused + ", camera trigger Space " + Items.mainCamera.GetComponent<Animator> ().GetBool ("Space"));
		LetOneThrough ();
		Fight (true);
		GameOver ();
		UnityEngine.Object.FindObjectOfType<QuitGame> ().LoadMenu ();
		Scenes.Load ();
	}
}
