/*
 * Shows one item model on a display stand, along with a stats panel. A caller sets whichItem and
 * itemID and then calls ChangeItem. If a different model is on display, ChangeItem plays the beam
 * particle and destroys it, then AddNewItem instantiates whichItem under Holder, records its name
 * in itemName, and positions and scales it. UpdateStats turns itemID into a title and stat text,
 * and shows the CanvasGroup only for a known ID. Start caches the beam and the CanvasGroup that
 * these methods use, so it has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class ItemHolder : MonoBehaviour
{

	public GameObject Holder;
	public GameObject BeamHolder;
	ParticleSystem beam;
	GameObject displayItem;

	//for new displayItem
	public GameObject whichItem;
	public string itemName;
	public GameObject blankObject;
	public string itemID;
	public GameObject stats;
	public Text statsTitle;
	public Text statsInfo;
	/// <summary>
	/// Start hides this at alpha 0. UpdateStats raises it to 1 for a known ID and sets it back to 0
	/// for any other.
	/// </summary>
	CanvasGroup statsGroup;
	/// <summary>
	/// True while displayItem holds a live instance. ChangeItem uses it together with itemName to
	/// decide whether to replace the model.
	/// </summary>
	public bool hasItem;

	static Dictionary <string, int> itemLevels;


	// Use this for initialization
	void Start ()
	{
	
		beam = BeamHolder.GetComponent<ParticleSystem> ();
		statsGroup = stats.GetComponent<CanvasGroup> ();
		statsGroup.alpha = 0;
	

	}
  
	public void ChangeItem(){
		if (hasItem) {
			print ("itemName = " + itemName.ToString () + " and whichItem = " + (whichItem != null ? whichItem.transform.name.ToString () : "null"));
			// The shown model is removed when the selection is cleared or the prefab's name
			// differs, e.g. itemName "Heart" with whichItem named "BombModel".
			if (whichItem == null || whichItem.transform.name != itemName) {
				print ("destroying item");
				if (beam) {
					beam.Play ();
				}
				Destroy (displayItem);
                    
				hasItem = false;
				// Emptying the name makes the next check treat any prefab as new.
				itemName = string.Empty;
                    
			}
		}
		// Adds only when nothing is shown, so calling ChangeItem again with the same prefab keeps
		// the existing model, and a null whichItem leaves the stand empty.
		if (whichItem != null && whichItem.transform.name != itemName && !hasItem) {
			AddNewItem ();			
		}

	}

	/// <summary>
	/// The prefab's name is stored in itemName, and the next ChangeItem compares against it.
	/// </summary>
	void AddNewItem(){
		hasItem = true;

		displayItem = (GameObject)Instantiate (whichItem, gameObject.transform.position, Quaternion.identity);
		displayItem.transform.parent = Holder.transform;
		itemName = whichItem.transform.name;
		// UpdateStats reads itemID rather than whichItem, so the caller must set itemID before
		// ChangeItem for the panel to match the model.
		UpdateStats ();
		// The models listed here sit 0.35 up in the holder's local space; every other model sits
		// at 0.025.
		if (itemName == "BombModel" || itemName == "FreezerModel" || itemName == "Heart" || itemName == "SmartShotModel" || itemName == "MachineGunModel" || itemName == "FirewallModel" || itemName == "BearPrintModel") {
			displayItem.transform.localPosition = new Vector3 (0, 0.35f, 0);
		} else {
			displayItem.transform.localPosition = new Vector3 (0, 0.025f, 0);
		}

		// Every model gets the same fivefold local scale, whatever the prefab's own scale.
		displayItem.transform.localScale = new Vector3 (5f, 5f, 5f);
	}
		
	/// <summary>
	/// Each known ID writes a fixed title and line of text. Base IDs and their _1 to _3 variants
	/// show rising values, e.g. "fw_2" gives Firewall with Health:8.
	/// </summary>
	void UpdateStats(){
		print ("update stats called with id " + itemID);
		
		statsGroup.alpha = 1;
		switch (itemID) {
		case "Bomb":
			statsTitle.text = "Bomb";
			// Appending the int to the string produces "Damage:5".
			statsInfo.text = "Damage:"+5;
			break;
		// bomb_1 and bomb_2 share this case, so both show Damage:8.
		case "bomb_1":
		case "bomb_2":
			statsTitle.text = "Bomb";
			statsInfo.text = "Damage:"+8;
			break;
		case "bomb_3":
			statsTitle.text = "Bomb";
			statsInfo.text = "Damage:"+10;
			break;
		case "Firewall":
			statsTitle.text ="Firewall";
			statsInfo.text = "Health:"+5;
			break;
		case "fw_1":
			statsTitle.text ="Firewall";
			statsInfo.text = "Health:"+6;
			break;
		case "fw_2":
			statsTitle.text ="Firewall";
			statsInfo.text = "Health:"+8;
			break;
		case "fw_3":
			statsTitle.text ="Firewall";
			statsInfo.text = "Health:"+10;
			break;
		case "MachineGun":
			statsTitle.text ="Machine Gun";
			statsInfo.text = "Duration: 5 secs";
			break;
		case "mg_1":
			statsTitle.text ="Machine Gun";
			statsInfo.text = "Duration: 6 secs";
			break;
		case "mg_2":
			statsTitle.text ="Machine Gun";
			statsInfo.text = "Duration: 8 secs";
			break;
		case "mg_3":
			statsTitle.text ="Machine Gun";
			statsInfo.text = "Duration: 10 secs";
			break;
		case "IceStorm":
			statsTitle.text ="Ice Storm";
			statsInfo.text = "Duration: 3 secs";
			break;
		case "freeze_1":
			statsTitle.text ="Ice Storm";
			statsInfo.text = "Duration: 4 secs";
			break;
		case "freeze_2":
			statsTitle.text ="Ice Storm";
			statsInfo.text = "Duration: 5 secs";
			break;
		case "freeze_3":
			statsTitle.text ="Ice Storm";
			statsInfo.text = "Duration: 6 secs";
			break;
		case "Health":
			statsTitle.text = "Health";
			statsInfo.text = "+1 Health";
			break;
		case "health_1":
			statsTitle.text = "Health";
			statsInfo.text = "+2 Health";
			break;
		case "health_2":
			statsTitle.text = "Health";
			statsInfo.text = "+3 Health";
			break;
		case "health_3":
			statsTitle.text = "Health";
			statsInfo.text = "+4 Health";
			break;
		case "SmartShot":
			statsTitle.text = "Smart Shot";
			statsInfo.text = "5 rounds";
			break;
		case "ss_1":
			statsTitle.text = "Smart Shot";
			statsInfo.text = "6 rounds";
			break;
		case "ss_2":
			statsTitle.text = "Smart Shot";
			statsInfo.text = "8 rounds";
			break;
		case "ss_3":
			statsTitle.text = "Smart Shot";
			statsInfo.text = "10 rounds";
			break;
		// Cannon IDs show the three base stats together on one line.
		case "cannon0":
			statsTitle.text = "Standard Cannon";
			statsInfo.text = "Health:10  Ammo:5  Damage:1";
			break;
		case "cannon1":
			statsTitle.text = "The Twister";
			statsInfo.text = "Health:12  Ammo:6  Damage:1";
			break;
		case "cannon2":
			statsTitle.text = "Froggo";
			statsInfo.text = "Health:15  Ammo:8  Damage:2";
			break;
		case "cannon3":
			statsTitle.text = "The Killinator";
			statsInfo.text = "Health:15  Ammo:10  Damage:2";
			break;
		case "cannon4":
			statsTitle.text = "Drago";
			statsInfo.text = "Health:20  Ammo:12  Damage:4";
			break;

		// These IDs show stat bonuses rather than base values. The titles can differ from the ID,
		// e.g. "Don" displays as VoxMime.
		case "VoxPris":
			statsTitle.text = "Priscilla";
			statsInfo.text = "Health: +3 Damage:+1 Ammo:+1 ";
			break;
		case "VoxBot":
			statsTitle.text = "I.O.N.";
			statsInfo.text = "Ammo: +2";
			break;
		case "Goose":
			statsTitle.text = "Goose";
			statsInfo.text = "Damage: +1";
			break;
		case "VoxAstro":
			statsTitle.text = "VoxAstro";
			statsInfo.text = "Ammo: +1 Damage: +1";
			break;
		case "VoxPanda":
			statsTitle.text = "VoxPanda";
			statsInfo.text = "Damage: +2";
			break;
		case "VoxBo":
			statsTitle.text = "VoxBo";
			statsInfo.text = "Damage: +2 Ammo: +5";
			break;
		case "Don":
			statsTitle.text = "VoxMime";
			statsInfo.text = "Health: +10 Damage: +2";
			break;
		case "Hill":
			statsTitle.text = "VoxHillary";
			statsInfo.text = "Health: +5 Damage: +3";
			break;
		case "VoxMime":
			statsTitle.text = "VoxMime";
			statsInfo.text = "Health: +1 Ammo: +1 Damage: +2";
			break;
		case "VoxBaby":
			statsTitle.text = "VoxBaby";
			statsInfo.text = "Health: +5 Damage: + 2";
			break;
		case "VoxSoldier":
			statsTitle.text = "VoxSoldier";
			statsInfo.text = "Damage:+3 Ammo:+2 Health:+5";
			break;
		case "VoxMallard":
			statsTitle.text = "Mel";
			statsInfo.text = "Ammo: +4 Damage:+2";
			break;
		// For an unknown or null ID, the panel is hidden and the earlier text is left unchanged.
		default:
			statsGroup.alpha = 0;
			break;
		}

	}
}
