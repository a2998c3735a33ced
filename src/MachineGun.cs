using UnityEngine;

/// <summary>
/// A timed pickup that turns on rapid fire when collected, or despawns after lifeTime.
/// </summary>
public class MachineGun : MonoBehaviour 
{
	public Animator anim;			// Animator component
	private SphereCollider hitArea;	// Sphere collider component for pick up
	private float currentTime;		// Internal machine gun item timer
	public float lifeTime;			// Amount of time the machine gun item stays on screen for
	private bool killing;			// If the item is being killed
	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator> ();			// Gets the animator
		hitArea = GetComponent<SphereCollider> ();	// Gets the sphere collider
		Constants.control.machineGunItemOnscreen = true;// Set the machine gun item on screen value to true, stops more items spawning
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Constants.control.paused == false)			// if the game isn't paused
		{
			currentTime += Time.deltaTime;				// Increase the item timer
			// The killing flag makes the timeout block run once even though the timer keeps
			// counting.
			if (currentTime >= lifeTime && killing == false)	// When the item timer reaches its desired amount and the item isn't already killing
			{
				killing = true;							// set killing to true so the item only kills once
				hitArea.enabled = false;				// Disable the item hitbox so it cannot be collected
				Destroy (gameObject, 0.2f);				// Destroy the item
				anim.SetTrigger ("Killing");			// Play the disappear animation
				Constants.control.machineGunItemOnscreen = false;	// Set the level script machine gun value to false
			}
		}
	}

	public void Spawned ()								// When the spawned animation trigger is hit on the animator
	{
		hitArea.enabled = true;							// Enable the pickup hitbox
	}

	public void Collected ()							// When the item is collected
	{
		// Collection has no isHit guard, so the disabled hitbox is what blocks a second pickup.
		hitArea.enabled = false;						// Disable the pickup hitbox so it cannot be collected twice
		anim.SetTrigger ("Collected");					// Play the collected animation
		print ("MG Collected");
		Destroy (gameObject, 0.75f);					// Destroy the item (backup incase the animator is unresponsive)
		killing = true;									// Set killing to true
		Constants.control.machineGunOn = true;			// Set the machine gun on script to true
		Constants.control.machineGunItemOnscreen = false;// Allow more items to spawn
	}
}
