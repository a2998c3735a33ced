/*
 * Applies the game-side effects of store events: Init hooks its handlers onto static events of
 * IAPManager and ShopManager, and those managers then call back with a product id or error text. A
 * successful purchase first marks non-consumable items as purchased in the shop UI, then a switch
 * on the id writes power-up flags, tier values or unlocked characters into Constants.control and
 * saves it. Selecting a shop item instead writes the chosen cannon's stats or the chosen
 * character's bonuses. Failure events only forward their error text to the shop message display
 * while a shop instance exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using SimpleJSON;

namespace SIS {
	/// <summary>
	/// Apart from the public purchase handler, the handlers are private and are reached only
	/// through the events that Init subscribes them to.
	/// </summary>
	public class IAPListener : MonoBehaviour { 

		// Use this for initialization
		public void Init () {
			// Init must run before any store event fires for these handlers to see it; each call
			// adds another subscription with +=, so calling Init twice makes every handler run
			// twice per event, e.g. one Bear purchase would then raise the stored count by 2
			// instead of 1.
			IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent += HandleFailedPurchase;
			ShopManager.itemSelectedEvent += HandleSelectedItem;
			ShopManager.itemDeselectedEvent += HandleDeselectedItem;
            }

        static Dictionary<string, int> voxie;
        static Dictionary<string, int> weapon;
	/// <summary>
	/// Receives the product id from purchaseSucceededEvent, or from any direct caller since it is
	/// public; an id that matches no case below only gets the purchased marking and nothing else.
	/// </summary>
	public void HandleSuccessfulPurchase (string id) {
			// isDebug gates only the log line; the purchase is processed either way.
			if(IAPManager.isDebug)
				Debug.Log("HandleSuccessfulPurchase: " + id);
			
			//Find the specific item in the store
			IAPObject cabinetItem = IAPManager.GetIAPObject(id);
			//Find the UI element associated with it
			IAPItem shopItem = null;
			// The UI item is looked up only while a shop instance exists, so with no shop open
			// shopItem stays null and both the purchased marking and the Bear description update
			// are skipped.
			if(ShopManager.GetInstance()) {
				shopItem = ShopManager.GetIAPItem(id);
			}
			
			//If both of them are valid, and the item is not consumable, notify so that
			//it shows as purchased. If it's consumable, we just leave it
			if(shopItem != null && cabinetItem != null && cabinetItem.type != UnityEngine.Purchasing.ProductType.Consumable) {
				// Runs only for non-consumable products that resolved on both sides; if
				// GetIAPObject returns null, this is skipped as well.
				shopItem.Purchased(true);
			}
			
			//Act on the specific purchase
			switch(id) {
				
				
                // Sets the multiplier to the fixed value 2 rather than doubling it, so a second
                // purchase still leaves it at 2.
                case "coin_doubler":
                    ShopManager.ShowMessage(String.Format("Coin Doubler now active!\nCongratulations!"));
                    Constants.control.coinDoubler = 2;
                    // Save is called after the field is written, so whatever Save records includes
                    // the new value; every upgrade case below keeps the same write-then-save
                    // order.
                    Constants.control.Save();
                    break;

                // Uses the private wrapper, which drops the message when no shop instance exists,
                // whereas most other cases call ShopManager.ShowMessage directly.
                case "restore":
				ShowMessage("Restored transactions!");
				break;

           
            // Machine Gun
                case "MachineGun":
					// Machine Gun tiers write absolute durations, 5, 6, 8 and 10 for MachineGun,
					// mg_1, mg_2 and mg_3, instead of adding to the current value; buying mg_1
					// after mg_3 would take the duration from 10 back to 6.
					ShopManager.ShowMessage(String.Format("Machine Gun power-up now available!\nBe sure to\nupgrade it for more power!"));
					// Each tier also sets the availability flag, so any single tier enables the
					// power-up even if the base item was never bought.
					Constants.control.machineGunAvailable = true;
					Constants.control.machineGunDuration = 5;
					Constants.control.Save();
                    break;
                case "mg_1":
                    ShopManager.ShowMessage(String.Format("Machine Gun upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.machineGunAvailable = true;
                    Constants.control.machineGunDuration = 6;
                    Constants.control.Save();
                    break;
                case "mg_2":
                    ShopManager.ShowMessage(String.Format("Machine Gun upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.machineGunAvailable = true;
                    Constants.control.machineGunDuration = 8;
                    Constants.control.Save();
                    break;
                case "mg_3":
                    ShopManager.ShowMessage(String.Format("Machine Gun upgraded to max!"));
                    Constants.control.machineGunAvailable = true;
                    Constants.control.machineGunDuration = 10;
                    Constants.control.Save();
                    break;

            // Bomb
                case "bomb_1":
                    // Bomb tiers write different fields: bomb_1 sets BombDamage to 8, bomb_2 sets
                    // only BombBlastRadius to 3.5 and leaves damage as it was, bomb_3 sets
                    // BombDamage to 10, and none of them sets an availability flag.
                    ShopManager.ShowMessage(String.Format("Bombs upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.BombDamage = 8;
                    Constants.control.Save();
                    break;
                case "bomb_2":
                    ShopManager.ShowMessage(String.Format("Bombs upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.BombBlastRadius = 3.5f;
                    Constants.control.Save();
                    break;
                case "bomb_3":
                    ShopManager.ShowMessage(String.Format("Bombs upgraded to max!\nAWESOME!"));
                    Constants.control.BombDamage = 10;
                    Constants.control.Save();
                    break;

            // Ice Storm
                case "IceStorm":
                    // IceStorm only switches the freezer on, with no message and no FreezeTime, so
                    // the duration stays at whatever was stored before; the freeze tiers then set
                    // it to 4, 5 and 6.
                    Constants.control.freezerAvailable = true;
                    Constants.control.Save();
                    break;
                case "freeze_1":
                    ShopManager.ShowMessage(String.Format("Ice Storm upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.freezerAvailable = true;
                    Constants.control.FreezeTime = 4;
                    Constants.control.Save();
                    break;
                case "freeze_2":
                    ShopManager.ShowMessage(String.Format("Ice Storm upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.freezerAvailable = true;
                    Constants.control.FreezeTime = 5;
                    Constants.control.Save();
                    break;
                case "freeze_3":
                    ShopManager.ShowMessage(String.Format("Ice Storm upgraded to max!"));
                    Constants.control.freezerAvailable = true;
                    Constants.control.FreezeTime = 6;
                    Constants.control.Save();
                    break;


            // Smart Shot



                case "SmartShot":
					// Smart Shot tiers set smartAmmoQuantity to 5, 6, 8 and 10, and each one also
					// enables the power-up.
					ShopManager.ShowMessage(String.Format("Smart Shot power-up now available!\nBe sure to\nupgrade it for more power!"));
					Constants.control.smartShotAvailable = true;
					Constants.control.smartAmmoQuantity = 5;
					Constants.control.Save();
                    break;
                case "ss_1":
                    ShopManager.ShowMessage(String.Format("Smart Shot upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.smartShotAvailable = true;
                    Constants.control.smartAmmoQuantity = 6;
                    Constants.control.Save();
                    break;
                case "ss_2":
                    ShopManager.ShowMessage(String.Format("Smart Shot upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.smartShotAvailable = true;
                    Constants.control.smartAmmoQuantity = 8;
                    Constants.control.Save();
                    break;
                case "ss_3":
                    ShopManager.ShowMessage(String.Format("Smart Shot at max!"));
                    Constants.control.smartShotAvailable = true;
                    Constants.control.smartAmmoQuantity = 10;
                    Constants.control.Save();
                    break;


            // Heath Powerup


                case "Health":
                    // Health tiers set heartValue to 1 through 4 in steps of one, each also
                    // enabling the heart power-up.
                    ShopManager.ShowMessage(String.Format("Health power-up now available!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.heartAvailable = true;
                    Constants.control.heartValue = 1;
                    Constants.control.Save();
                    break;
                case "health_1":
                    ShopManager.ShowMessage(String.Format("Health power-up upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.heartAvailable = true;
                    Constants.control.heartValue = 2;
                    Constants.control.Save();
                    break;
                case "health_2":
                    ShopManager.ShowMessage(String.Format("Health power-up upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.heartAvailable = true;
                    Constants.control.heartValue = 3;
                    Constants.control.Save();
                    break;
                case "health_3":
                    ShopManager.ShowMessage(String.Format("Health power-up at max!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.heartAvailable = true;
                    Constants.control.heartValue = 4;
                    Constants.control.Save();
                    break;



                // Firewall


                case "Firewall":
                    // Firewall tiers set firewallHealth to 5, 6, 8 and 10, the same ladder used
                    // for Machine Gun and Smart Shot.
                    ShopManager.ShowMessage(String.Format("Firewall power-up now available!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.firewallAvailable = true;
                    Constants.control.firewallHealth = 5;
                    Constants.control.Save();
                    break;
                case "fw_1":
                    ShopManager.ShowMessage(String.Format("Firewall power-up upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.firewallAvailable = true;
                    Constants.control.firewallHealth = 6;
                    Constants.control.Save();
                    break;
                case "fw_2":
                    ShopManager.ShowMessage(String.Format("Firewall power-up upgraded!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.firewallAvailable = true;
                    Constants.control.firewallHealth = 8;
                    Constants.control.Save();
                    break;
                case "fw_3":
                    ShopManager.ShowMessage(String.Format("Firewall power-up at max!\nBe sure to\nupgrade it for more power!"));
                    Constants.control.firewallAvailable = true;
                    Constants.control.firewallHealth = 10;
                    Constants.control.Save();
                    break;
                // Bear is a counter kept in DBManager player data rather than in
                // Constants.control, and this case never calls Save; a stored 2 is read, becomes
                // 3, is written back as JSONData, and the message reports 3 available.
                case "Bear":
                    int quan = (DBManager.GetPlayerData("bear").AsInt);
                    quan = quan + 1;
                    DBManager.SetPlayerData("bear", new JSONData(quan));
                    ShopManager.ShowMessage(String.Format("Bear Purchased!\nYou now have " + quan + " available."));
                    // The description is rewritten only when the shop UI item was found, so with
                    // no shop open the count still rises but no label changes.
                    if (shopItem != null)
                        shopItem.description.text = "Bear protects like bear.\nQUANTITY: " + quan;
                    break;



                // Voxies


                case "VoxGuy":
                case "VoxGal":
                case "VoxBunny":
                case "Don":
                case "VoxPris":
                case "Goose":
                case "VoxParrot":
                case "VoxAstro":
                case "Hill":
                case "VoxMime":
                case "VoxBaby":
                case "VoxBot":
                case "VoxBo":
                case "VoxPanda":
                case "VoxSoldier":
                case "VoxMallard":
                    // All sixteen character ids share this block, and each unlock adds its id
                    // once; VoxPris repeats the Add five more times, six calls in all, and the
                    // menu below gets the same six addVoxie calls.
                    Constants.control.unlockedVoxies.Add(id);

                    if (id == "VoxPris")
                    {
                        Constants.control.unlockedVoxies.Add(id);
                        Constants.control.unlockedVoxies.Add(id);
                        Constants.control.unlockedVoxies.Add(id);
                        Constants.control.unlockedVoxies.Add(id);
                        Constants.control.unlockedVoxies.Add(id);
                    }
					// Save runs before the menu lookup, so the unlock is stored regardless of what
					// happens in the menu step.
					Constants.control.Save();
					// The object tagged Manager is looked up on every unlock, and addVoxie runs
					// only when that object carries a LevelMainMenu component.
					LevelMainMenu lvlMngr = GameObject.FindGameObjectWithTag("Manager").GetComponent<LevelMainMenu>();
					if(lvlMngr != null) {
                        print("Adding Voxie");
						lvlMngr.addVoxie(id);
                        if (id == "VoxPris")
                        {
                            lvlMngr.addVoxie(id);
                            lvlMngr.addVoxie(id);
                            lvlMngr.addVoxie(id);
                            lvlMngr.addVoxie(id);
                            lvlMngr.addVoxie(id);
                        }
                    }
                    break;

                // Bullets 


                case "bullets":
					// Only shows the message; this handler changes no stored value for bullets.
					ShowMessage("Bullets were added to your inventory!");
					break;

                        }

                    }
        /// <summary>
        /// Forwards text only while ShopManager.GetInstance() yields an instance; otherwise the
        /// text is dropped without any log.
        /// </summary>
        private void ShowMessage(string text) {
			if(ShopManager.GetInstance()) {
				ShopManager.ShowMessage(text);
			}
		}
		/// <summary>
		/// Inventory failures go straight to the shop message display; with no shop instance the
		/// error text is discarded.
		/// </summary>
		private void HandleFailedInventory(string error) {
			if(ShopManager.GetInstance()) {
				ShopManager.ShowMessage(error);
			}
		}
		/// <summary>
		/// Purchase failures are handled the same way: the error text is shown in the shop or
		/// dropped, and no game state changes.
		/// </summary>
		private void HandleFailedPurchase(string error) {
			if(ShopManager.GetInstance()) {
				ShopManager.ShowMessage(error);
			}
		}

		//A new item has become selected
		private void HandleSelectedItem(string id) {
			if(IAPManager.isDebug)
				Debug.Log("Selected: " + id);
			// Selection writes the stats at once and saves; this handler does no ownership check
			// of its own. Ids without a case, including VoxParrot, which can be unlocked above,
			// leave the current cannon or character and its values in place.
			switch(id) {
                // Each cannon case sets all four fields, so a new cannon fully replaces the old
                // stats; health, ammo and damage run 10/5/1, 12/6/1, 15/8/2, 15/10/2 and 20/12/4
                // from cannon0 to cannon4.
                case "cannon0":
                    Constants.control.PlayerCannon = "Cannon0";
                    Constants.control.PlayerHealth = 10;
                    Constants.control.FullAmmo = 5;
                    Constants.control.shotDamage = 1;
                    Constants.control.Save();
                    break;
                case "cannon1":
                    Constants.control.PlayerCannon = "Cannon1";
                    Constants.control.PlayerHealth = 12;
                    Constants.control.FullAmmo = 6;
                    Constants.control.shotDamage = 1;
                    Constants.control.Save();
                    break;
                case "cannon2":
                    Constants.control.PlayerCannon = "Cannon2";
                    Constants.control.PlayerHealth = 15;
                    Constants.control.FullAmmo = 8;
                    Constants.control.shotDamage = 2;
                    Constants.control.Save();
                    break;
                case "cannon3":
                    Constants.control.PlayerCannon = "Cannon3";
                    Constants.control.PlayerHealth = 15;
                    Constants.control.FullAmmo = 10;
                    Constants.control.shotDamage = 2;
                    Constants.control.Save();
                    break;
                case "cannon4":
                // drago falls through to cannon4's block, so it stores PlayerCannon as Cannon4
                // with the same stats.
                case "drago":
                    Constants.control.PlayerCannon = "Cannon4";
                    Constants.control.PlayerHealth = 20;
                    Constants.control.FullAmmo = 12;
                    Constants.control.shotDamage = 4;
                    Constants.control.Save();
                    break;

                // Each character case writes all three bonuses, so switching clears the previous
                // character's values; going from Hill, with 5 health and 3 damage, to VoxGuy
                // leaves every bonus at 0.
                case "VoxGuy":
                    // Some cases assign id and others the same text as a literal; both store
                    // exactly the id that was matched.
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 0;
                    Constants.control.Save();
                    break;
                case "VoxGal":
                    Constants.control.PlayerVoxie = "VoxGal";
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 0;
                    Constants.control.Save();
                    break;
                // Don carries the largest health bonus in this switch, 10, together with a damage
                // bonus of 2.
                case "Don":
                    Constants.control.PlayerVoxie = "Don";
                    Constants.control.healthBonus = 10;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;
                case "VoxPris":
                    Constants.control.PlayerVoxie = "VoxPris";
                    Constants.control.healthBonus = 3;
                    Constants.control.ammoBonus = 1;
                    Constants.control.damageBonus = 1;
                    Constants.control.Save();
                    break;
                case "Goose":
                    Constants.control.PlayerVoxie = "Goose";
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 1;
                    Constants.control.Save();
                    break;
                case "VoxAstro":
                    Constants.control.PlayerVoxie = "VoxAstro";
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 1;
                    Constants.control.damageBonus = 1;
                    Constants.control.Save();
                    break;
                case "Hill":
                    Constants.control.PlayerVoxie = "Hill";
                    Constants.control.healthBonus = 5;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 3;
                    Constants.control.Save();
                    break;
                case "VoxMime":
                    Constants.control.PlayerVoxie = "VoxMime";
                    Constants.control.healthBonus = 1;
                    Constants.control.ammoBonus = 1;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;
                case "VoxBaby":
                    Constants.control.PlayerVoxie = "VoxBaby";
                    Constants.control.healthBonus = 5;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;
                case "VoxBot":
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 2;
                    Constants.control.damageBonus = 0;
                    Constants.control.Save();
                    break;
                case "VoxBo":
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 2;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;
                case "VoxBunny":
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 0;
                    Constants.control.Save();
                    break;
                case "VoxPanda":
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 0;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;
                case "VoxSoldier":
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 2;
                    Constants.control.ammoBonus = 2;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;
                // VoxMallard carries the largest ammo bonus in this switch, 4, twice that of
                // VoxBot, VoxBo and VoxSoldier.
                case "VoxMallard":
                    Constants.control.PlayerVoxie = id;
                    Constants.control.healthBonus = 0;
                    Constants.control.ammoBonus = 4;
                    Constants.control.damageBonus = 2;
                    Constants.control.Save();
                    break;


            }
		}
		//An item has became deselected
		private void HandleDeselectedItem(string id) {
			// Deselection changes no state; it only logs when IAPManager.isDebug is set.
			if(IAPManager.isDebug)
				Debug.Log("Deselected: " + id);
		}

	}
}
