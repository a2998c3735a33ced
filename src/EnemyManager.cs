using UnityEngine;

/// <summary>
/// Spawns a fixed number of enemies at random points in an area once unlocked by kill count or
/// on-screen enemy count, then destroys itself.
/// </summary>
public class EnemyManager : MonoBehaviour 
{
	public int enemiesToStart;					// How many enemies must be on screen before the spawner starts spawning
	public int killsToStart;					// How many players kills the played needs to unlock the spawner
	public int enemiesToSpawn;					// How many enemies the spawner has to spawn
	public float XRange;						// The spawn range on the x axis
	public float ZRange;						// the spawn range of the z axis
	private int enemiesSpawned;					// Internal int to track the amount of enemies that have been spawned so far

	public GameObject[] enemy;					// Enemy options that the spawner can spawn
	private float spawnX;						// The random location of the spawn on the x axis
	private float spawnY;						// The ranmdom location of the spawn on the y axis
	private float spawnZ;						// The random location of the spawn on the z axis
	private int whichEnemy;						// Enemy in the array that has been randomly chosen

	[Header("Show spawning particles")]
	public GameObject whichParticles;			// Attached particle system

	private PlayerHealth playerHealth;			// Player health script
	public float spawnTime=3f;					// The set time that the enemy should spawn once they are unlocked
	public float spawnStartTime = 3f;			// The set time that the enemy should spawn after the first spawn
	private float timer;						// Internal timer
	private bool canSpawn;						// If the spawner is unlocked
	public bool enemyCanDropItem = true;		// If the enemy can drop an item
	private Renderer meshRend;					// Renderer of the spawner gameobject
	// Use this for initialization
	void Start () 
	{
		playerHealth = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth>();// Finds the players health
		meshRend = GetComponent<Renderer>();	// Gets the renderer of the object
		meshRend.enabled = false;				// Turns the renderer off at the start of the level
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Unlock checks and spawning stop while the game is over, paused or the player is dead,
		// and the timer does not advance then.
		if (Constants.control.gameOver == false && Constants.control.paused == false && playerHealth.isDead == false)	// IF the game isn't over, the game isn't paused and the player isn't dead
		{
			// A nonzero killsToStart switches the unlock rule to kills; otherwise the on-screen
			// enemy count is used.
			if (killsToStart != 0)															// if the spawner uses the kill scale (if something is entered into the kill section of the inversepector system the spawner will change the method of unlocking
			{
				if(Constants.control.killCount >= killsToStart)								// If the kill count is greater than the designated amount
				{
					// Once set, canSpawn never goes back to false.
					canSpawn = true;														// Unlock the ability to spawn
				}
			}
			else
			{
				if(Constants.control.enemyCount >= enemiesToStart)							// If the enemy count is greater than the designated amount
				{
					canSpawn = true;														// Unlock the ability to spawn
				}
			}

			if(canSpawn)																	// If the spawner can spawn
			{
				timer += Time.deltaTime;													// Begin counting up the timer

				float awaitTime;															// The inital spawn time is equal to the inital spawn time set in the inspector + the set spawn time
				// The first spawn waits spawnStartTime plus spawnTime, e.g. 6 seconds with both at
				// 3, then every spawnTime after.
				if(enemiesSpawned == 0)														// Subsequently, all other spawning will occur just on the set spawn time
					awaitTime = spawnStartTime + spawnTime;									
				else
					awaitTime = spawnTime;


				if(timer >= awaitTime)														// When the timer reaches the designated amount
				{																		
					Spawn ();																// The spawner will spawn enemies
					timer = 0f;																// and the timer will restart
				}
			}

			// With enemiesToSpawn at zero the spawner is destroyed on the first unpaused frame
			// without spawning.
			if(enemiesSpawned >= enemiesToSpawn)											// when all of the designated enemies are spawned
			{
				Destroy (gameObject, 0.5f);													// Destroy the spawner after a short time so the indicator can fade out
			}
		}
	}
	void Spawn ()																			// Spawner instatiate function
	{
		if(XRange != 0)																		// The X range of the spawner is decided on the inverspector, so instatiation will be using this info
		{
			// The offset spans half the range each side, e.g. an XRange of 4 gives up to 2 units
			// either way.
			spawnX = transform.position.x + Random.Range (-XRange * 0.5f, XRange * 0.5f);	// To find a random point in the spawn area for the x axis
		}
		else																						// or if no range is set, it will just go from the exact point of the spawner
		{
			spawnX = transform.position.x;
		}

		if(ZRange != 0)																		// Same as before but for the Z axis.
		{
			spawnZ = transform.position.z + Random.Range (-ZRange * 0.5f, ZRange * 0.5f);	
		}
		else
		{
			spawnZ = transform.position.z;
		}
		print ("el = " + enemy.Length);
		// With a single entry whichEnemy stays at its default of zero.
		if(enemy.Length > 1)
		{
			print ("selecting enemy");
			whichEnemy = Random.Range (0, enemy.Length);									// decides which enemy in the enemy array to spawn (only works if there are multiple enemies in the enemy array
		}
		print ("whichEnemy = " + whichEnemy);

		spawnY = transform.position.y;														// Finds the y point of the spawner

		// Enemies face the opposite way on the y axis, and the EnemyHealth is found on a child of
		// the prefab.
		GameObject paraEnemy = (GameObject)Instantiate(enemy[whichEnemy],					// Spawner prefabs the enemy (enemy prefab is a parent, where the actual enemy gameobject is a child)
			new Vector3(spawnX, spawnY, spawnZ), Quaternion.Euler(0f, 180, 0f));			// Spawns the enemy at the randomised point
		paraEnemy.GetComponentInChildren<EnemyHealth> ().canSpawn = enemyCanDropItem;		// the spawner tells the enemy if it may drop a reward

		if (whichParticles != null)															// If a particle system is attached to the spawner
		{
			GameObject paraPar = (GameObject)Instantiate (whichParticles, new Vector3 (spawnX, spawnY, spawnZ),				// it will spawn it at the designated point on the spawner
				Quaternion.identity);
		}

		enemiesSpawned++;																	// Spawner increments the number of enemies spawned
		// This count feeds the enemiesToStart check of every spawner, so one spawner can unlock
		// another.
		Constants.control.enemyCount++;														// It also increments the amount of enemies now on screen
	}
}
