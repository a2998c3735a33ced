using UnityEngine;

/// <summary>
/// A timed pickup that spawns a barrier at a fixed position when collected, or despawns after
/// killTime.
/// </summary>
public class FirewallItem : MonoBehaviour 
{
	public float killTime;				// Amount of time the items are set to be on screen for
	public GameObject firewall;			// Firewall gameobject
	private bool isHit;					// If the item was collected
	private SphereCollider sphereColl;	// Item pickup sphere collider component
	private Animator anim;				// Item animator compoentn
	private float killTimer;			// Internal item timer
	private bool kill;					// If the item should be killed
	// Use this for initialization
	void Start () 
	{
		sphereColl = GetComponent<SphereCollider> ();	// Gets
		anim = GetComponent<Animator> ();				// the components
		// The on-screen flag is cleared both on timeout and on collection so another item may
		// spawn.
		Constants.control.firewallItemOnscreen = true;	// Sets the item to be on screen
	}

	// Update is called once per frame
	void Update ()
	{
		if(kill == false && isHit == false && Constants.control.paused == false) // if the item isn't killed yet, isn't collected and the game isn't paused
		{
			killTimer += Time.deltaTime;	// Once the timer is up,
			if (killTimer >= killTime)		// delete it
			{
				kill = true;				
				anim.SetTrigger ("Kill");
				sphereColl.enabled = false;
				Destroy (gameObject, 0.3f);
				Constants.control.firewallItemOnscreen = false;
			}
		}
	}

	public void EnableFirewall ()			// When the item is collected
	{
		if (isHit == false)					// if the item is not already hit
		{
			isHit = true;						// Set it to hit
			sphereColl.enabled = false;			// Disable the item hitbox
			anim.SetTrigger ("FirewallActive");	// run the disable animation
			Constants.control.firewallItemOnscreen = false;
			Destroy(gameObject, 1f);		// Destroy the object

			Constants.control.firewallOn = true;	// Set the firewall status to true
			// Each pickup creates a new barrier at (0, 0.5, 3).
			Instantiate (firewall, new Vector3(0f, 0.5f, 3f), Quaternion.identity);	// Instantiate a new firewall
		}
	}

	public void Spawned ()						// When the spawned animation trigger is hit on the animator
	{
		sphereColl.enabled = true;				// Enable the sphere collider for item pickup
	}
}
