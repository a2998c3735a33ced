using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A barrier that absorbs an enemy's full current health on contact, kills the enemy, and shows a
/// fading health bar for two seconds after each hit.
/// </summary>
public class FireWall : MonoBehaviour 
{
	public Slider firewallHealthDisplay;		// Firewall slider on screen
	public int health;							// Firewall health amount
	public Image healthImage;					// reference to the slider fill area renderer
	private AudioSource audioSource;			// Audio source component	
	private ParticleSystem particles;			// Attached particle systems (for the smoke effect)
	private BoxCollider boxColl;				// Box collider component
	private bool hit;							// Was the firewall hit
	private Animator anim;						// Animator component
	private CanvasGroup displayGroup;			// Canvas group of the health display
	private int fullHealth;						// Internal int holding a copy of the inital health amount
	private float healthDisplayTime = 2f;		// How long the health display should stay on screen
	/// <summary>
	/// Starting at 5, above the two second display time, keeps the health bar hidden until the
	/// first hit.
	/// </summary>
	private float timer = 5;					// Internal health display timer
	// Use this for initialization
	void Start () 
	{
		// Initilization
		audioSource = GetComponent<AudioSource> ();
		particles = GetComponentInChildren<ParticleSystem> ();
		health = Constants.control.firewallHealth;
		boxColl = GetComponent<BoxCollider> ();			
		displayGroup = GetComponentInChildren<CanvasGroup> ();			
		firewallHealthDisplay.maxValue = Constants.control.firewallHealth;
		anim = GetComponent<Animator> ();
		Constants.control.firewallOn = true;
		fullHealth = health;
	}

	// Update is called once per frame
	void Update () 
	{
		if(hit == true)					// if the firewall is hit
		{
			displayGroup.alpha = 0.4f;	// show the health display
			timer = 0;					// reset the timer
			firewallHealthDisplay.value = health;	// set the slider value
			hit = false;
		}

		if(timer < healthDisplayTime)	
		{
			timer += Time.deltaTime;	// If the health display is on screen, then keep moving the timer up
		}
		else
		{
			timer = 5;					// Once the timer reaches the set time, stop counting
			displayGroup.alpha = 0f;	// and remove the display
		}

		// This repeats each frame while health is zero or less, re-firing the trigger and Destroy
		// until the object is gone.
		if(health <= 0)						// If the firewall is broken
		{
			boxColl.enabled = false;		// disable the box collider so it cannot be hit or be in the way
			anim.SetTrigger ("Destroy");	// Tell the animator to play its destroy animation
			Destroy (gameObject, 0.5f);		// destory the firewall once the player can't see it anymore
			Constants.control.firewallOn = false;	// Firewall is gone so set the level control to false
		}
	}

	void OnTriggerEnter (Collider other)	// If something with a collider comes into contact with the firewall
	{
		if(other.tag == "EnemyTrigger")		// if the object is an enemy
		{
			EnemyHealth eHealth = other.GetComponent<EnemyHealth>();	// get their health
			FirewallHit(eHealth.currentHealth);		// hit the firewall
			// The barrier loses as much health as the enemy had left, and the enemy takes that
			// same amount.
			eHealth.DamageEnemy(eHealth.currentHealth);	// hit the enemy
		}
	}

	public void FirewallHit (int amount)	// Sets the damage of the enemy to the firewall
	{
		health -= amount;					// Take away health from the enemy to the firewall
		hit = true;							// gets that the firewall has been hit
		particles.Play();					// plays its particle effect

		// Thresholds are fractions of the starting health, e.g. with 20 health red is 5 or less
		// and yellow is 10 or less.
		if(health <= fullHealth * 0.25)		// colors the slider depending on how much health is left
		{									// if it's below 25%, set to red
			healthImage.color = Color.red;
		}
		else if(health <= fullHealth * 0.50)	// if it's below 50%, set to yellow
		{
			healthImage.color = Color.yellow;	
		}
		else								// if it's above 50%, set to green
		{
			healthImage.color = Color.green;
		}

		audioSource.Play();					// plays the audio
	}
	public void Spawned ()					// When the spawned animation trigger is called on the animator
	{
		// The collider is only enabled by this animation event, so enemies pass through while the
		// spawn animation plays.
		boxColl.enabled = true;				// enable the box collider (haven't enabled awake as then they would die straight away)

		print ("Firewall active");
		print ("Firewall health = " + health);
	}
}
