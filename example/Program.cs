/*
 * Entry point of the run. Main makes a new player in a voxie-run folder under the temp path,
 * launches the menu and drives it through helpers that each perform one action, step the game with
 * Scenes.Play and print one numbered line: navigation, world swipes, level icons, the bear button,
 * shop purchases and choices, sound toggles and the gem ad. It then loads the first level and
 * hands over to PlayLevels, and finally launches again on the same data path without a new player,
 * so the last line shows what was saved. The step counter in Say is the state every helper shares.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using MadLevelManager;
using SIS;

/// <summary>Plays the game as a player would: the host clicks what a player clicks, aims and fires,
/// and steps frames. Each step prints one line with what the scripts produced.</summary>
public static partial class Program
{
	static int step;

	static void Say (string what, string result)
	{
		step++;
		// The counter is printed with at least two digits: step 7 prints as 07 and step 123 as
		// 123.
		Console.WriteLine (step.ToString ("00") + " " + what + ": " + result);
	}

	/// <summary>
	/// Reads LevelMainMenu from the object tagged Manager on every access; it is used only while
	/// the menu scene is loaded.
	/// </summary>
	static LevelMainMenu Menu { get { return GameObject.FindGameObjectWithTag ("Manager").GetComponent<LevelMainMenu> (); } }

	static string Screen ()
	{
		LevelMainMenu menu = Menu;
		// The first enabled light in this order names the screen: Worlds, Levels, CurrentLevel,
		// Shop, or none when none is lit.
		string lit = menu.worldsLight.enabled ? "Worlds" : menu.levelsLight.enabled ? "Levels" : menu.currentLevelLight.enabled ? "CurrentLevel" : menu.shopLight.enabled ? "Shop" : "none";
		return "light " + lit + ", saved " + Constants.control.menuDesination + ", worlds UI alpha " + menu.cg.GetComponentInChildren<CanvasGroup> ().alpha
			+ ", teacher \"" + menu.teacherObject.teacherText.text.Replace ("\n", " ") + "\"";
	}

	static void Nav (string destination)
	{
		Menu.NavButtonClicked (destination);
		Scenes.Play (0.1f);
		Say ("NavButtonClicked(\"" + destination + "\")", Screen ());
	}

	static void Swipe (float fromX, float toX)
	{
		// Pressed at y 300, moved after 0.05 seconds, released, then 3 seconds pass before the
		// slider and sphere are read; the printed swipe is toX minus fromX, so 400 to 200 prints
		// -200.
		Input.mousePosition = new Vector3 (fromX, 300, 0);
		Input.PressMouse ();
		Scenes.Play (0.05f);
		Input.mousePosition = new Vector3 (toX, 300, 0);
		Input.ReleaseMouse ();
		Scenes.Play (3f);
		Say ("swipe " + (toX - fromX), "slider " + Menu.scrollWorlds.value + ", sphere y " + Menu.worldSphere.transform.localEulerAngles.y + ", currentWorld " + Constants.control.currentWorld);
	}

	static void ClickLevel (string level)
	{
		LevelMainMenu menu = Menu;
		// Only the level select screen of Constants.control.currentWorld is searched, so the level
		// name must belong to the world currently selected.
		MadLevelIcon icon = Array.Find (menu.levelSelectScreens [Constants.control.currentWorld].GetComponentsInChildren<MadLevelIcon> (), i => i.level.name == level);
		menu.LevelButtonClicked (icon);
		Scenes.Play (0.1f);
		CurrentLevelScreen screen = menu.currentLevelScreen.GetComponent<CurrentLevelScreen> ();
		Say ("level icon " + level, screen.levelNumber.text + ", stars " + screen.star1On + "/" + screen.star2On + "/" + screen.star3On + ", "
			+ screen.highScore.text.Replace ("\n", " ") + ", goals [" + screen.goal1Text.text + "; " + screen.goal2Text.text + "; " + screen.goal3Text.text + "], voxie " + screen.hasVoxie
			+ ", bear button " + (screen.bearButtonHolder.activeSelf ? "\"" + screen.bearButtonHolder.GetComponent<BearButton> ().buttonText.text.Replace ("\n", " ") + "\"" : "hidden"));
	}

	static void ClickBear ()
	{
		BearButton bear = Menu.currentLevelScreen.GetComponent<CurrentLevelScreen> ().bearButtonHolder.GetComponent<BearButton> ();
		// The click is sent as a Unity message naming OnMouseDownAsButton rather than a direct
		// call.
		bear.SendMessage ("OnMouseDownAsButton");
		Say ("bear button", "\"" + bear.buttonText.text.Replace ("\n", " ") + "\", sending " + bear.sendingBear + ", hasBear " + Constants.control.hasBear);
	}

	static void Buy (string id)
	{
		// The shop message and funds are read after 0.1 seconds of play following the purchase.
		IAPManager.PurchaseProduct (id);
		Scenes.Play (0.1f);
		Say ("buy " + id, "\"" + ShopManager.GetInstance ().message.text.Replace ("\n", " ") + "\", coins " + DBManager.GetFunds ("Coins") + ", gems " + DBManager.GetFunds ("Gems"));
	}

	static void Choose (string id, string model)
	{
		ShopManager.SelectItem (id);
		ItemHolder holder = UnityEngine.Object.FindObjectOfType<ItemHolder> ();
		// The holder gets the Resources model of the given name and the id before ChangeItem is
		// called.
		holder.whichItem = (GameObject)Resources.Load (model);
		holder.itemID = id;
		holder.ChangeItem ();
		Scenes.Play (0.1f);
		Say ("choose " + id, "cannon " + Constants.control.PlayerCannon + ", voxie " + Constants.control.PlayerVoxie + ", health " + Constants.control.PlayerHealth + "+" + Constants.control.healthBonus
			+ ", ammo " + Constants.control.FullAmmo + "+" + Constants.control.ammoBonus + ", damage " + Constants.control.shotDamage + "+" + Constants.control.damageBonus
			+ "; holder shows " + holder.itemName + " \"" + holder.statsTitle.text + ": " + holder.statsInfo.text + "\"");
	}

	public static void Main (string[] args)
	{
		string dataPath = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "voxie-run");
		Scenes.NewPlayer (dataPath);
		Scenes.Launch (dataPath);
		Scenes.Play (0.1f);
		Say ("launch", Screen () + ", menu voxies " + Menu.GetComponentsInChildren<FriendlyMenuMovement> ().Length);
		Nav ("Worlds");
		Swipe (400, 200);
		Swipe (200, 400);
		Nav ("Levels");
		ClickLevel ("Zombie Level 2");
		ClickBear ();
		Nav ("Shop");
		Buy ("cannon2");
		Choose ("cannon2", "Cannon2");
		// VoxBot is selected without having been bought; the next line prints what the voxie and
		// ammo bonus are afterwards.
		ShopManager.SelectItem ("VoxBot");
		Say ("choose VoxBot, not bought", "nothing changes: voxie " + Constants.control.PlayerVoxie + ", ammo bonus " + Constants.control.ammoBonus);
		Buy ("mg_2");
		Say ("machine gun", "machineGunDuration " + Constants.control.machineGunDuration);
		Buy ("fw_3");
		Buy ("coin_doubler");
		Buy ("Bear");
		Buy ("VoxBunny");
		foreach (string button in new [] { "SoundButton", "MusicButton" }) {
			SoundManager sound = GameObject.Find (button).GetComponent<SoundManager> ();
			// The toggle is turned off before the matching handler is called; both mixer volumes
			// are then read back.
			sound.tog.isOn = false;
			if (button == "SoundButton") {
				sound.SoundButtonPressed ();
			} else {
				sound.MusicButtonPressed ();
			}
			float sfx, music;
			sound.masterMixer.GetFloat ("sfxVol", out sfx);
			sound.masterMixer.GetFloat ("musicVol", out music);
			Say (button + " off", "sfxVol " + sfx + ", musicVol " + music + ", saved sound " + Constants.control.soundOn + " music " + Constants.control.musicOn);
		}
		Nav ("BackButton");
		GemButton gem = null;
		// Steps one second at a time, with no limit, until a GemButton exists.
		while (gem == null) {
			Scenes.Play (1f);
			gem = UnityEngine.Object.FindObjectOfType<GemButton> ();
		}
		Scenes.Play (0.5f);
		Say ("gem button after " + Menu.adInterval.ToString ("0") + " s", "\"" + gem.banner.text + "\", teacher shown " + Menu.teacherObject.show);
		// Gems are read before the click so the line can show the count before and after.
		int gems = DBManager.GetFunds ("Gems");
		gem.SendMessage ("OnMouseDown");
		Say ("gem button click", Screen () + ", paused " + Constants.control.paused + ", gems " + gems + " -> " + DBManager.GetFunds ("Gems") + ", \"" + ShopManager.GetInstance ().message.text.Replace ("\n", " ") + "\"");
		Scenes.Play (1.5f);
		Say ("after the ad", "paused " + Constants.control.paused + ", music playing " + Menu.menuMusic.isPlaying + ", gem button gone " + (UnityEngine.Object.FindObjectOfType<GemButton> () == null));
		Nav ("BackButton");
		Nav ("Levels");
		ClickLevel ("Zombie Level 2");
		ClickBear ();
		ClickLevel ("Zombie Level 1");
		Menu.NavButtonClicked ("Play");
		Say ("Play", "loading screen " + Menu.loadingScreen.GetComponent<Canvas> ().enabled + ", saved " + Constants.control.menuDesination);
		Scenes.Load ();
		PlayLevels ();


		// Launches again on the same data path without NewPlayer, so this line reports what the
		// first run left saved.
		Scenes.Launch (dataPath);
		Scenes.Play (0.1f);
		Say ("relaunch", Screen () + ", cannon " + Constants.control.PlayerCannon + ", voxie " + Constants.control.PlayerVoxie + ", sound " + Constants.control.soundOn
			+ ", machineGunDuration " + Constants.control.machineGunDuration + ", menu voxies " + Menu.GetComponentsInChildren<FriendlyMenuMovement> ().Length);
	}
}
