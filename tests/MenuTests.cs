/*
 * Tests of the main menu run by LevelMainMenu: screen navigation and its lights, world choice by
 * swipe or slider, level details, bear and play buttons, shop choices, the gem ad button, sound
 * toggles and walking voxies. Each test starts a new player with Game.Start. Tests that keep the
 * returned folder call Scenes.Launch on it again to check what was saved.
 */
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;
using SIS;
using Xunit;

public class MenuTests
{
	static string Lit (LevelMainMenu menu)
	{
		// The lights are checked in the order Worlds, Levels, CurrentLevel, Shop, and the first
		// one enabled is named. "none" is returned if no light is on.
		return menu.worldsLight.enabled ? "Worlds" : menu.levelsLight.enabled ? "Levels" : menu.currentLevelLight.enabled ? "CurrentLevel" : menu.shopLight.enabled ? "Shop" : "none";
	}

	static void Swipe (float dx)
	{
		// The press and release 0.05 s apart form a horizontal drag of dx pixels. The 3 s after
		// release cover the sphere's turn, which ends within 2.1 s in the slider test.
		Input.mousePosition = new Vector3 (400, 300, 0);
		Input.PressMouse ();
		Scenes.Play (0.05f);
		Input.mousePosition = new Vector3 (400 + dx, 300, 0);
		Input.ReleaseMouse ();
		Scenes.Play (3f);
	}

	static MadLevelIcon Icon (string level)
	{
		// Only world 0's level select screen is searched, so only that world's levels are found.
		return System.Array.Find (Game.Menu.levelSelectScreens [0].GetComponentsInChildren<MadLevelIcon> (), i => i.level.name == level);
	}

	[Fact]
	public void NavigationLightsTheScreenFiresTriggersAndSavesIt ()
	{
		string dir = Game.Start ();
		LevelMainMenu menu = Game.Menu;
		Assert.Equal ("Worlds", Lit (menu));
		menu.NavButtonClicked ("Shop");
		Assert.Equal ("Shop", Lit (menu));
		Assert.True (menu.mainCamera.GetComponent<Animator> ().GetBool ("Shop"));
		Assert.True (menu.MLMCamera.GetComponent<Animator> ().GetBool ("Shop"));
		Assert.Equal (0, menu.cg.GetComponentInChildren<CanvasGroup> ().alpha);
		Assert.Equal ("Spend your coins and gems on upgrades!", menu.teacherObject.teacherText.text);
		// Launching again from the same folder must restore the shop as the lit screen.
		Scenes.Launch (dir);
		Scenes.Play (0.1f);
		Assert.Equal ("Shop", Lit (Game.Menu));
	}

	[Fact]
	public void BackGoesFromLevelsToWorldsElseToThePreviousScreenAndEmptyIsWorlds ()
	{
		Game.Start ();
		LevelMainMenu menu = Game.Menu;
		menu.NavButtonClicked ("Levels");
		menu.NavButtonClicked ("Shop");
		// Back from Shop returns to Levels, and Back from Levels returns to Worlds with the world
		// group shown again.
		menu.NavButtonClicked ("BackButton");
		Assert.Equal ("Levels", Constants.control.menuDesination);
		menu.NavButtonClicked ("BackButton");
		Assert.Equal ("Worlds", Constants.control.menuDesination);
		Assert.Equal (1, menu.cg.GetComponentInChildren<CanvasGroup> ().alpha);
		menu.NavButtonClicked ("Shop");
		// An empty name leads to Worlds.
		menu.NavButtonClicked ("");
		Assert.Equal ("Worlds", Lit (menu));
		Assert.Equal ("Worlds", Constants.control.menuDesination);
	}

	[Fact]
	public void SwipeOverTheThresholdChangesTheWorldAndUnderItDoesNot ()
	{
		Game.Start ();
		// A 5 pixel drag is under the threshold. A 200 pixel drag to the left moves to world 1 and
		// turns the sphere to 30°.
		Swipe (-5);
		Assert.Equal (0, Game.Menu.scrollWorlds.value);
		Swipe (-200);
		Assert.Equal (1, Game.Menu.scrollWorlds.value);
		Assert.Equal (1, Constants.control.currentWorld);
		Assert.Equal (30, Game.Menu.worldSphere.transform.localEulerAngles.y);
		// A further drag leaves the world at 1.
		Swipe (-200);
		Assert.Equal (1, Game.Menu.scrollWorlds.value);
		Game.Menu.NavButtonClicked ("Levels");
		Assert.True (Game.Menu.levelSelectScreens [1].activeSelf);
		Assert.False (Game.Menu.levelSelectScreens [0].activeSelf);
		Assert.Equal ("SPACE STATION", Game.Menu.levelsScreenText.GetComponent<Text> ().text);
		// GetComponentsInChildren includes the holder itself first, so index 1 is its first child.
		Assert.Equal ("World 2 Icon", Game.Menu.levelSelectIconHolder.transform.GetComponentsInChildren<Transform> () [1].name);
	}

	[Fact]
	public void TheSphereTurnsWithTheSliderAndCommitsTheWorldOnlyWhenItSnaps ()
	{
		Game.Start ();
		LevelMainMenu menu = Game.Menu;
		menu.scrollWorlds.value = 1;
		Scenes.Play (0.1f);
		float turned = menu.worldSphere.transform.localEulerAngles.y;
		// 0.1 s after the slider moves, the sphere is part way (1 to 28°) and the slider is
		// locked. currentWorld changes only when the turn ends at 30°.
		Assert.InRange (turned, 1, 28);
		Assert.False (menu.scrollWorlds.interactable);
		Assert.Equal (0, Constants.control.currentWorld);
		Scenes.Play (2f);
		Assert.Equal (30, menu.worldSphere.transform.localEulerAngles.y);
		Assert.Equal (1, Constants.control.currentWorld);
		Assert.True (menu.scrollWorlds.interactable);
	}

	[Fact]
	public void ALevelIconShowsTheLevelsDetails ()
	{
		Game.Start ();
		MadLevelProfile.SetLevelBoolean ("Zombie Level 2", "star_1", true);
		// The saved star 1 and score of 45 show as a lit first star and a dimmed second star
		// (alpha 0.5).
		MadLevelProfile.SetLevelInteger ("Zombie Level 2", "score", 45);
		Game.Menu.NavButtonClicked ("Levels");
		Game.Menu.LevelButtonClicked (Icon ("Zombie Level 2"));
		CurrentLevelScreen screen = Game.Menu.currentLevelScreen.GetComponent<CurrentLevelScreen> ();
		Assert.Equal ("Level 2", screen.levelNumber.text);
		Assert.Equal ("HIGH SCORE:\n45", screen.highScore.text);
		Assert.Equal (1f, screen.star1.GetComponent<CanvasGroup> ().alpha);
		Assert.Equal (0.5f, screen.star2.GetComponent<CanvasGroup> ().alpha);
		Assert.Equal ("Score 80 points", screen.goal2Text.text);
		// Level 2 shows the voxie flag and the bear button, and level 1, which has no voxie, hides
		// both.
		Assert.True (screen.voxieFlag.activeSelf);
		Assert.True (screen.bearButtonHolder.activeSelf);
		Assert.Equal ("CurrentLevel", Constants.control.menuDesination);
		Game.Menu.LevelButtonClicked (Icon ("Zombie Level 1"));
		Assert.False (screen.voxieFlag.activeSelf);
		Assert.False (screen.bearButtonHolder.activeSelf);
	}

	[Fact]
	public void TheLevelButtonOpensTheCurrentLevelScreen ()
	{
		Game.Start ();
		// stars[3] lights the first star of the button with levelNumber 2 and not of the original,
		// so index 3 belongs to level 2.
		Constants.control.stars [3] = true;
		LevelButton button = Object.FindObjectOfType<LevelButton> ();
		LevelButton second = ((GameObject)Object.Instantiate (button.gameObject)).GetComponent<LevelButton> ();
		second.levelNumber = 2;
		Scenes.Play (0.05f);
		Assert.Equal (0.5f, button.star1.GetComponent<CanvasGroup> ().alpha);
		Assert.Equal (1f, second.star1.GetComponent<CanvasGroup> ().alpha);
		// The click sets the current level and lights the current level screen.
		second.SendMessage ("OnMouseDownAsButton");
		Assert.Equal (2, Constants.control.currentLevel);
		Assert.Equal ("CurrentLevel", Lit (Game.Menu));
	}

	[Fact]
	public void TheBearIsSentOnlyWithBearsLeftAndJoinsTheLevel ()
	{
		Game.Start ();
		Game.Menu.LevelButtonClicked (Icon ("Zombie Level 2"));
		BearButton button = Game.Menu.currentLevelScreen.GetComponent<CurrentLevelScreen> ().bearButtonHolder.GetComponent<BearButton> ();
		// With no bears saved, the click leaves hasBear false and says so.
		button.SendMessage ("OnMouseDownAsButton");
		Assert.False (Constants.control.hasBear);
		Assert.Equal ("NO BEARS LEFT", button.buttonText.text);
		DBManager.SetPlayerData ("bear", new SimpleJSON.JSONData (1));
		Game.Menu.LevelButtonClicked (Icon ("Zombie Level 2"));
		// With one bear, clicks turn hasBear on, off and on again.
		button.SendMessage ("OnMouseDownAsButton");
		Assert.True (Constants.control.hasBear);
		button.SendMessage ("OnMouseDownAsButton");
		Assert.False (Constants.control.hasBear);
		button.SendMessage ("OnMouseDownAsButton");
		// Playing the level uses the bear: the saved count drops to 0, hasBear is cleared and the
		// bear is active in the level.
		Game.Menu.NavButtonClicked ("Play");
		Scenes.Load ();
		Scenes.Play (1.5f);
		Assert.Equal (0, DBManager.GetPlayerData ("bear").AsInt);
		Assert.False (Constants.control.hasBear);
		Assert.True (Object.FindObjectOfType<Bear> ().gameObject.activeSelf);
	}

	[Fact]
	public void PlayShowsTheLoadingScreenThenLoadsTheLevelWithItsData ()
	{
		Game.Start ();
		Game.Menu.LevelButtonClicked (Icon ("Zombie Level 3"));
		Game.Menu.NavButtonClicked ("Play");
		// Before the load, the loading canvas is shown and the sound controls are hidden.
		Assert.True (Game.Menu.loadingScreen.GetComponent<Canvas> ().enabled);
		Assert.Equal (0, Game.Menu.soundControls.alpha);
		Scenes.Load ();
		Assert.Equal ("Zombie Level 3", MadLevel.currentLevelName);
		Assert.Equal ("Zombie Level 3", Game.Items.levelDataPrefab.name);
		// Level 3's first goal is 40 points.
		Assert.Equal ("Score 40 points", Game.Items.star1Description);
	}

	[Fact]
	public void ChoosingACannonOrVoxieSetsItsStatsAndTheHolderShowsIt ()
	{
		string dir = Game.Start ();
		// The player level is raised to 8 before the purchases.
		DBManager.SetPlayerData ("level", new SimpleJSON.JSONData (8));
		IAPManager.PurchaseProduct ("cannon2");
		IAPManager.PurchaseProduct ("VoxMime");
		ShopManager.SelectItem ("cannon2");
		ShopManager.SelectItem ("VoxMime");
		Assert.Equal ("Cannon2", Constants.control.PlayerCannon);
		Assert.Equal (8, Constants.control.FullAmmo);
		Assert.Equal ("VoxMime", Constants.control.PlayerVoxie);
		// Cannon2 gives 8 full ammo, and VoxMime gives bonuses of 1 health, 1 ammo and 2 damage.
		Assert.Equal (new [] { 1, 1, 2 }, new [] { Constants.control.healthBonus, Constants.control.ammoBonus, Constants.control.damageBonus });
		ItemHolder holder = Object.FindObjectOfType<ItemHolder> ();
		holder.whichItem = (GameObject)Resources.Load ("VoxMime");
		holder.itemID = "VoxMime";
		holder.ChangeItem ();
		Assert.Equal ("VoxMime", holder.Holder.transform.GetComponentsInChildren<Transform> () [1].name);
		Assert.Equal ("Health: +1 Ammo: +1 Damage: +2", holder.statsInfo.text);
		// A null item empties the holder, so only the holder itself remains. A new item fills it
		// again.
		holder.whichItem = null;
		holder.ChangeItem ();
		Scenes.Play (0.1f);
		Assert.Single (holder.Holder.transform.GetComponentsInChildren<Transform> ());
		holder.whichItem = (GameObject)Resources.Load ("VoxMime");
		holder.ChangeItem ();
		Assert.Equal ("VoxMime", holder.Holder.transform.GetComponentsInChildren<Transform> () [1].name);
		// The chosen voxie survives a relaunch from the same save.
		Scenes.Launch (dir);
		Assert.Equal ("VoxMime", Constants.control.PlayerVoxie);
	}

	[Fact]
	public void ChoosingAProductNotBoughtChangesNothing ()
	{
		Game.Start ();
		ShopManager.SelectItem ("cannon4");
		ShopManager.SelectItem ("VoxBot");
		Assert.Equal ("Cannon0", Constants.control.PlayerCannon);
		Assert.Equal ("VoxGuy", Constants.control.PlayerVoxie);
		// Unbought products leave the defaults: 10 health, 5 ammo, 1 damage and no bonuses.
		Assert.Equal (new [] { 10, 5, 1, 0, 0, 0 }, new [] { Constants.control.PlayerHealth, Constants.control.FullAmmo, Constants.control.shotDamage,
			Constants.control.healthBonus, Constants.control.ammoBonus, Constants.control.damageBonus });
	}

	static GemButton GemButtonAfterTheInterval ()
	{
		Game.Start ();
		// Setting the time since the last ad to the menu's interval makes the gem button appear
		// within 0.1 s.
		Constants.control.timeSinceLastAd = Game.Menu.adInterval;
		Scenes.Play (0.1f);
		return Object.FindObjectOfType<GemButton> ();
	}

	[Fact]
	public void TheGemButtonAppearsAfterTheIntervalAndItsAdGivesFiveGems ()
	{
		GemButton gem = GemButtonAfterTheInterval ();
		// The teacher is hidden while the gem button shows.
		Assert.False (Game.Menu.teacherObject.show);
		Assert.Equal (0, Game.Menu.teacherObject.GetComponent<CanvasGroup> ().alpha);
		// The click opens the shop. The stub ad finishes at once, giving 5 gems (30 → 35), and the
		// teacher returns once the button is gone.
		gem.SendMessage ("OnMouseDown");
		Assert.Equal ("Shop", Lit (Game.Menu));
		Assert.Equal (35, DBManager.GetFunds ("Gems"));
		Assert.Equal ("You've been awarded 5 gems.\nCongratulations!", ShopManager.GetInstance ().message.text);
		Scenes.Play (1.1f);
		Assert.Null (Object.FindObjectOfType<GemButton> ());
		Assert.True (Game.Menu.teacherObject.show);
	}

	[Fact]
	public void TheGemButtonCountsDownItsLastThirtySecondsAndLeaves ()
	{
		GemButton gem = GemButtonAfterTheInterval ();
		Assert.Equal ("FREE GEMS!", gem.banner.text);
		Scenes.Play (35f);
		// After 35 s the banner reads "25s left", so the button lasts 60 s and counts only its
		// last 30. By 61 s it is gone and no ad has been shown.
		Assert.Equal ("25s left", gem.banner.text);
		Scenes.Play (26f);
		Assert.Null (Object.FindObjectOfType<GemButton> ());
		Assert.False (Game.Menu.adShown);
	}

	[Fact]
	public void AnAdPausesTheGameAndTheMenuMusicUntilItHasFinished ()
	{
		Game.Start ();
		Game.Menu.menuMusic.Play ();
		AdManager.ads.ShowAd ("rewardedVideo");
		// The stub ad finishes inside Show, yet paused stays true and the music stopped until the
		// next frame.
		Assert.True (Constants.control.paused);
		Assert.False (Game.Menu.menuMusic.isPlaying);
		PlayerLoop.Step (0.05f);
		Assert.False (Constants.control.paused);
		Assert.True (Game.Menu.menuMusic.isPlaying);
	}

	[Fact]
	public void SoundAndMusicTogglesSetTheMixerAndAreSaved ()
	{
		string dir = Game.Start ();
		SoundManager sound = GameObject.Find ("SoundButton").GetComponent<SoundManager> ();
		SoundManager music = GameObject.Find ("MusicButton").GetComponent<SoundManager> ();
		float value;
		sound.tog.isOn = false;
		sound.SoundButtonPressed ();
		sound.masterMixer.GetFloat ("sfxVol", out value);
		// Off sets the mixer to -80 and on sets it to -10. After a relaunch the toggles show the
		// saved sound on and music off.
		Assert.Equal (-80, value);
		music.tog.isOn = false;
		music.MusicButtonPressed ();
		music.masterMixer.GetFloat ("musicVol", out value);
		Assert.Equal (-80, value);
		sound.tog.isOn = true;
		sound.SoundButtonPressed ();
		sound.masterMixer.GetFloat ("sfxVol", out value);
		Assert.Equal (-10, value);
		Scenes.Launch (dir);
		Scenes.Play (0.1f);
		Assert.True (GameObject.Find ("SoundButton").GetComponent<Toggle> ().isOn);
		Assert.False (GameObject.Find ("MusicButton").GetComponent<Toggle> ().isOn);
	}

	[Fact]
	public void EachUnlockedVoxieWalksBetweenTheDestinations ()
	{
		Game.Start ();
		FriendlyMenuMovement voxie = Game.Menu.GetComponentInChildren<FriendlyMenuMovement> ();
		Assert.Equal ("VoxGuy", voxie.voxieName);
		Vector3 start = voxie.transform.position;
		// The voxie starts on a destination, 0.25 above it, and leaves it within 12 s.
		Assert.Contains (System.Array.ConvertAll (Game.Menu.voxieDestinations, d => d.transform.position + new Vector3 (0, 0.25f, 0)), p => p == start);
		Assert.True (Game.Until (() => voxie.transform.position != start, 12f));
		for (int i = 0; i < 12; i++) {
			// Adding 12 more voxies must fill the destinations so that one of them stands on
			// destination 2.
			Game.Menu.addVoxie ("VoxGuy");
		}
		Scenes.Play (0.05f);
		Vector3 last = Game.Menu.voxieDestinations [2].transform.position + new Vector3 (0, 0.25f, 0);
		Assert.Contains (Game.Menu.GetComponentsInChildren<FriendlyMenuMovement> (), v => v.transform.position == last);
	}
}
