using UnityEngine;

/// <summary>
/// A timed pickup that restores one life when collected, or despawns after killTime.
/// </summary>
public class HeartItem : MonoBehaviour 
{
	public float killTime;			// Amount of time the item is on screen for
	private PlayerHealth playerHealth;	// Level player health script
	private bool isHit;				// If the item was collected
	private SphereCollider sphereColl;	// Item pickup sphere collider component
	private Animator anim;			// Item animator compoentn
	private float killTimer;		// Internal item timer
	private bool kill;				// If the item should be killed
	private PlayerInfo levelSettings;	// Level script

	// Use this for initialization
	void Start () 
	{
		sphereColl = GetComponent<SphereCollider> ();		// Gets the attached
		anim = GetComponent<Animator> ();					// components

		// Setting the flag on Start keeps a second heart from spawning while this one exists.
		Constants.control.heartOnscreen = true;				// Stops multiple instances of item from spawning

		levelSettings = GameObject.FindGameObjectWithTag ("LevelInfo").GetComponent<PlayerInfo> ();
		// Find and get the level information
		playerHealth = levelSettings.playerHealthHolder.GetComponent<PlayerHealth> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if(kill == false && isHit == false && Constants.control.paused == false)	// If the item isn't killed yet, hasn't been collected and the game isn't paused
		{
			killTimer += Time.deltaTime;	// Increment the item despawn timer
			if (killTimer >= killTime)
			{
				kill = true;
				anim.SetTrigger ("Kill");
				sphereColl.enabled = false;
				Destroy (gameObject, 0.3f);
				Constants.control.heartOnscreen = false;
			}
		}
	}
		
	public void Collected ()	// When the item is collected
	{
		if (isHit == false)		// If the item wasn't already collected
		{
			isHit = true;
			sphereColl.enabled = false;			// Disable the pickup sphere collider
			anim.SetTrigger ("Collected");		// Trigger the collected animation
			Constants.control.heartOnscreen = false;	// Allows more items to spawn
			Destroy (gameObject, 15);			// Destroy the item after a set time (if the animator isn't responding)
			// A negative damage of one is used as a heal of one.
			playerHealth.TakeDamage (-1);		// Gives the player health
		}
	}

	public void Spawned ()						// When the spawned animation trigger is hit on the animator
	{
			sphereColl.enabled = true;			// Enables the sphere collider so it can be picked up
			anim.SetTrigger ("Spawned");
		
	}
}
