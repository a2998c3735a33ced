using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;


/// <summary>
/// Serializable so BinaryFormatter can write it; renaming or retyping fields makes existing saves
/// unreadable.
/// </summary>
[System.Serializable]
class PlayerData 
{
	//setting usage data
	public bool soundOn;
	public bool musicOn;

	//Voxie data
	public string playerVoxie;
	public string playerCannon;

	public int BombDamage;
	public int shotDamage;
	public float BombBlastRadius;
	public float FreezeTime;
	public int PlayerHealth;
	public int FullAmmo;

	//resources
	public int killCount;
	public int coins;
	public int gems;

	//Abilities
	public float machineGunDuration;
	public int smartAmmoQuantity;
	public int firewallHealth;

	//Data for the level select screen
	public int currentWorld;
	public int currentLevel;
	public int starsEarned;
	public string menuDestination;
	public int ammoBonus;
	public int healthBonus;
	public int damageBonus;

	//Bools for which powerups are available
	public bool machineGunAvailable;
	public bool smartShotAvailable;
	public bool freezerAvailable;
	public bool firewallAvailable;
	public bool heartAvailable;
	public int coinDoubler;
	public int heartValue;

	//Star and lock data
	public bool[] stars;
	public bool[] worldLocked;
	public string[] WorldTitles;
	public string[] groupNames;
	public List<string> unlockedVoxies;
}//End of class

[System.Serializable]
class WorldInfo
{
	public int levelCount;
	public int starCount;
	public int starsToUnlock;
}//end of class WorldInfo

/// <summary>
/// Score thresholds for the first, second and third star of a level.
/// </summary>
[System.Serializable]
class LevelInfo
{
	public int Star1Score;
	public int Star2Score;
	public int Star3Score;
	public bool hasVoxie;

}//end of class LevelInfo
