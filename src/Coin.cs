using UnityEngine;

/// <summary>
/// A coin that enables pickup when its spawn animation starts particles, auto-removes after
/// removeTime, and adds coins through animation events.
/// </summary>
public class Coin : MonoBehaviour 
{
	public int value;				// Value of the coin
	public Animator anim;			// Animator component of the coin
	private ParticleSystem particles;	// Particle system component of the coin
	private CapsuleCollider capsColl;	// Capsule collider component of the coin
	private int hopCount;			// Amount of hops that have been counted
	private float timer;			// Level timer - used for autodestructs
	public float removeTime;		// Amount of time that must passed to start the autodestruct
	private bool removing;			// If the coin is being removed
	public bool tutorialCoin;		// If the coin is a tutorial coin
	private float tutorialTimer;	// The tutorial coin timer
	private float tutorialTime = 1f;// The specific amount of time the tutorial coin will exist for
	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator> ();		// Gets the coin animator component
		particles = GetComponent<ParticleSystem> ();// Gets the coin partilce system component
		capsColl = GetComponentInParent<CapsuleCollider> ();// Gets the capsule colliider component
		// The collider is looked up on the parent, and stays off until the StartParticles
		// animation event enables it.
		capsColl.enabled = false;				// Turns off the capsule collider so the coin cannot be collected when not on-screen
	}
	void Update ()
	{
		if(Constants.control.paused == false)
		{
			// The autodestruct timer only starts after the one second tutorial window ends, so
			// tutorial coins live one second longer.
			if(tutorialCoin == true)
			{
				tutorialTimer += Time.deltaTime;
				if(tutorialTimer >= tutorialTime)
				{
					tutorialCoin = false;
				}
			}
			else
			{
				timer += Time.deltaTime;				// The coin timer goes up
				if (timer >= removeTime && removing == false)	// If the timer reaches the set autodestruct time
				{
					removing = true;					// removing their set to true so that it will only autodestruct once
					anim.SetTrigger ("Remove");				// Autodestruct is triggered in the coin animator
				}
			}
		}
	}

	public void SpawnCoin ()					// When the spawned trigger2 in the animator is pressed
	{
		anim.SetTrigger ("Spawned");					// the Spawn trigger is pressed
	}

	public void CollectCoin ()					// When the coin is collected
	{
		// Tutorial coins cannot be collected while the flag is set.
		if(tutorialCoin == false)
		{
			anim.SetTrigger ("Collected");				// Collected trigger is pressed on the animator
			capsColl.enabled = false;					// The cpasule collider is disabled to stop the coin count up being called multiple times
			Destroy (gameObject.transform.parent.gameObject, 2f);
		}
	}

	public void AddCoin ()						// When the AddCoin trigger is called in the animator
	{
		// The amount added is coinDoubler, so a doubler of 2 gives two coins per pickup.
		Constants.control.coins += (1 * Constants.control.coinDoubler);// Adds coin((s) to the coin count
		particles.Stop ();						// Stops the coin particle system
	}

	public void StartParticles ()				// When the StartParticle trigger is called in the animator
	{
		particles.Play ();						// Start the coin particle system
		capsColl.enabled = true;				// Enables the capsule collider so it can be collected
		print ("coin enabled = " + capsColl.enabled);
	}

	public void HopIncrease ()					// When the HopIncrease trigger is called in the animatorm
	{
		hopCount++;
		// Only every third HopIncrease event fires the Hop trigger.
		if (hopCount >= 3)							// If the hop count reaches a certain amount
		{
			anim.SetTrigger("Hop");					// A hop is triggered
			hopCount = 0;							// Then the hop counter is reset
		}
	}

	public void RemoveCoin ()					// The autodestruct function
	{
		GameObject paraFab = gameObject.transform.parent.gameObject;
		particles.Stop();		
		// Gets the parent linked to the coin and destroys it after a very small time
		Destroy(paraFab, 0.1f);
	}
}
