/*
 * Tests save and load of the shared Constants.control state, and the purchase path through
 * IAPManager.PurchaseProduct. Each test begins with Game.Start, which returns a directory.
 * Persistence tests pass that directory to Scenes.Launch before asserting, so the values they
 * check must have survived the save file. Purchase tests read their outcomes from DBManager funds,
 * Constants.control fields and the ShopManager message text.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using SIS;
using Xunit;

/// <summary>
/// Marked serializable so BinaryFormatter can write it into playerInfo.dat in place of the expected
/// player data.
/// </summary>
[System.Serializable]
class NotPlayerData
{
	public int coins = 5;
}

public class SaveAndStoreTests
{
	[Fact]
	public void SaveThenLoadOnAFreshConstantsGivesTheValuesBack ()
	{
		string dir = Game.Start ();
		Constants.control.coins = 77;
		Constants.control.PlayerCannon = "Cannon3";
		Constants.control.FreezeTime = 5.5f;
		Constants.control.unlockedVoxies.Add ("VoxBot");
		Constants.control.stars [4] = true;
		Constants.control.Save ();
		Scenes.Launch (dir);
		Assert.Equal (77, Constants.control.coins);
		Assert.Equal ("Cannon3", Constants.control.PlayerCannon);
		Assert.Equal (5.5f, Constants.control.FreezeTime);
		// "VoxGuy" comes before "VoxBot", so the loaded list keeps the entry it started with and
		// adds the new one after it, in order.
		Assert.Equal (new List<string> { "VoxGuy", "VoxBot" }, Constants.control.unlockedVoxies);
		Assert.True (Constants.control.stars [4]);
	}

	[Fact]
	public void ASaveFileNamingAnotherTypeIsRefusedAndChangesNothing ()
	{
		string dir = Game.Start ();
		using (FileStream file = File.Create (dir + "/playerInfo.dat")) {
			new BinaryFormatter ().Serialize (file, new NotPlayerData ());
		}
		Constants.control.coins = 12;
		// A file holding another type must make Load throw. Coins still reading 12 afterwards
		// shows that no field was assigned before the throw.
		Assert.Throws<SerializationException> (() => Constants.control.Load ());
		Assert.Equal (12, Constants.control.coins);
	}

	[Fact]
	public void DeleteInfoRewritesTheSaveFromTheCurrentValues ()
	{
		string dir = Game.Start ();
		Constants.control.coins = 40;
		Constants.control.Save ();
		Constants.control.coins = 9;
		Constants.control.deleteInfo = true;
		// With deleteInfo set, Load clears the flag. After relaunch coins reads 9, not the saved
		// 40, so the file was rewritten from the current values.
		Constants.control.Load ();
		Assert.False (Constants.control.deleteInfo);
		Scenes.Launch (dir);
		Assert.Equal (9, Constants.control.coins);
	}

	[Fact]
	public void ABuyPaidFromFundsReachesTheListenerAndIsSaved ()
	{
		string dir = Game.Start ();
		IAPManager.PurchaseProduct ("mg_2");
		// The failed buy in the next test leaves 300 coins, so funds start at 300 and mg_2 costs
		// 150, leaving 150.
		Assert.Equal (150, DBManager.GetFunds ("Coins"));
		Assert.Equal (8, Constants.control.machineGunDuration);
		Assert.StartsWith ("Machine Gun upgraded!", ShopManager.GetInstance ().message.text);
		Scenes.Launch (dir);
		Assert.Equal (8, Constants.control.machineGunDuration);
	}

	[Fact]
	public void ABuyShortOfFundsOrOfARealMoneyItemEndsInAFailureMessageAndChangesNothing ()
	{
		Game.Start ();
		IAPManager.PurchaseProduct ("fw_3");
		Assert.Equal ("Insufficient funds: 1000 Coins needed.", ShopManager.GetInstance ().message.text);
		Assert.Equal (5, Constants.control.firewallHealth);
		Assert.Equal (300, DBManager.GetFunds ("Coins"));
		IAPManager.PurchaseProduct ("coin_doubler");
		Assert.Equal ("Purchase failed: payment was not completed.", ShopManager.GetInstance ().message.text);
		Assert.Equal (1, Constants.control.coinDoubler);
		// billingPays is static, so it is reset right after the paid buy to keep it from carrying
		// into other tests.
		IAPManager.billingPays = true;
		IAPManager.PurchaseProduct ("coin_doubler");
		IAPManager.billingPays = false;
		// Only the paid attempt counts: coinDoubler goes from 1 to 2.
		Assert.Equal (2, Constants.control.coinDoubler);
	}

	[Fact]
	public void SmartShotUpgradeSetsRoundsAndLeavesTheMachineGun ()
	{
		Game.Start ();
		IAPManager.PurchaseProduct ("ss_2");
		Assert.Equal (5, Constants.control.machineGunDuration);
		Assert.Equal (8, Constants.control.smartAmmoQuantity);
		MadLevelManager.MadLevel.LoadLevelByName ("Zombie Level 2");
		Scenes.Load ();
		// The item is placed at (0, 0.5, 4) and then shot after 0.2 s of play; one more second
		// lets the pickup apply.
		GameObject item = (GameObject)Object.Instantiate (Game.Items.smartAmmoItem, new Vector3 (0, 0.5f, 4), Quaternion.identity);
		Scenes.Play (0.2f);
		Scenes.Fire (item.transform.position);
		Scenes.Play (1f);
		Assert.True (Constants.control.smartShotOn);
		Assert.Equal (8, Game.Items.smartAmmoQuantity);
	}

	[Fact]
	public void BuyingBearAddsOneAndAVoxieIsUnlockedAndWalksInTheMenu ()
	{
		Game.Start ();
		IAPManager.PurchaseProduct ("Bear");
		IAPManager.PurchaseProduct ("Bear");
		// Each Bear buy adds one, so two buys give 2.
		Assert.Equal (2, DBManager.GetPlayerData ("bear").AsInt);
		Assert.Equal ("Bear Purchased!\nYou now have 2 available.", ShopManager.GetInstance ().message.text);
		DBManager.SetPlayerData ("level", new SimpleJSON.JSONData (8));
		IAPManager.PurchaseProduct ("VoxMime");
		Assert.Contains ("VoxMime", Constants.control.unlockedVoxies);
		Scenes.Play (0.1f);
		FriendlyMenuMovement mime = System.Array.Find (Game.Menu.GetComponentsInChildren<FriendlyMenuMovement> (), v => v.voxieName == "VoxMime");
		Assert.NotNull (mime);
		Vector3 start = mime.transform.position;
		Scenes.Play (12f);
		Assert.NotEqual (start, mime.transform.position);
		// GetComponentsInChildren includes the holder's own Transform at index 0, so index 1 is
		// its first child, the displayed voxie.
		Assert.Equal ("VoxMime", mime.holder.transform.GetComponentsInChildren<Transform> () [1].name);
	}
}
