using UnityEngine;

/// <summary>
/// A timed pickup that turns on homing shots when collected, or despawns after killTime.
/// </summary>
public class SmartShotItem : MonoBehaviour 
{
	public float killTime;			// Amount of time the item is on screen for
	private bool isHit;				// If the item was collected
	private SphereCollider sphereColl;	// Item pickup sphere collider component
	private Animator anim;			// Item animator compoentn
	private float killTimer;		// Internal item timer
	private bool kill;				// If the item should be destroyed

	// Use this for initialization
	void Awake () 
	{
		sphereColl = GetComponent<SphereCollider> ();		// Initial
		anim = GetComponent<Animator> ();					// assigning components
		// The flag is set in Awake, so it is on before any Start runs in the same frame.
		Constants.control.smartShotItemOnscreen = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if(kill == false && isHit == false && Constants.control.paused == false) // If the item's timer reaches its designated time
		{
			killTimer += Time.deltaTime;
			if (killTimer >= killTime)
			{
				kill = true;
				anim.SetTrigger ("Kill");
				sphereColl.enabled = false;
				Destroy (gameObject, 0.3f);
				Constants.control.smartShotItemOnscreen = false;
			}
		}
	}

	public void EnableSmartShots ()				// When the item is collected
	{
		if (isHit == false)						// if the item is not already hit
		{
			isHit = true;						
			sphereColl.enabled = false;			// Disable the item hitbox
			anim.SetTrigger ("Collected");		// run the disable animation
			Constants.control.smartShotOn = true;	// Set the smartshot status to true
			Constants.control.smartShotItemOnscreen = false;
			Destroy(gameObject, 0.5f);		// Destroy the object
		}
	}

	public void Spawned ()						// When the spawned animation trigger is hit on the animator
	{
		sphereColl.enabled = true;				// Enable the sphere collider for item pickup
	}
}
