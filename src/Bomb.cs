using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bomb that waits out a short arming delay, then once Detonate is called counts down, alternates
/// flash materials with a beep, and explodes once by enabling its blast collider and destroying its
/// parent.
/// </summary>
public class Bomb : MonoBehaviour {

	public Text counter;				// Bomb timer display
	public float Timer;					// Bomb detonation time		
	public GameObject model;			// Bomb 3D model
	public Material material1;			// Flash material #1
	public Material material2;			// Flash material #2
	public Material materialDeath;		// Death material
	public Image blast;					// Blast radius indicator
	public GameObject explosionObject;	// The particle system of the bomb explosion
	public ParticleSystem explosion;	// Explosion particle system
	private float detonationTime;		// Internal timer of when the bomb was detonated
	private float expInc = 0.075f;		// Increment size for explosion scale up
	public bool explode;				// If the bomb should explode
	private Renderer rend;				// Internal renderer for the 3D model
	public bool exploded;				// If the bomb has exploded
	public AudioClip beep;				// Beep noise
	public AudioClip explosionSound;	// Explosion noise
	public AudioSource audioSource;		// Audio source component
	private SphereCollider blastArea;	// The sphere collider that represents the bobm blast area
	private float expT;					// Internal timer for the opening of the bomb
	private GameObject mainCamera;		// Game object of the main camera
	private Animator cameraAnim;		// Animator component of the main camera
	private ItemManager manager;		// Level item manager
	private float subTimer;				// Internal subtimer
	private bool bombFlashOn;			// If the bomb is 'flashing'. Used to replace the material over, i.e., if the bomb is flashing red replace it with white, and then back
	public bool tutorialBomb;			// If the bomb is a tutorial bomb
	private float tutorialTimer;		// Tutorial bomb timer
	private float tutorialTime = 1f;	// The set amount of time which the tutorial bomb will exist for
	public bool bombActive;				// If the bomb is active - used for the bomb delay
	private float activeTimer;			// Internal bomb active timer
	private float activeTime = 0.25f;	// The set amount of time that the bomb delay will be

	void Start () 
	{
		// Initialization
		audioSource = GetComponent<AudioSource>();				// Gets the audio source component
		counter.enabled = false;								// Disables the counter display
		rend = model.GetComponent<Renderer>();					// Gets the renderer of the model
		rend.material = material1;								// Makes sure the material is the first one

		explosion = explosionObject.GetComponent<ParticleSystem>();	// Gets particle system component
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");// Finds the main camera object
		cameraAnim = mainCamera.GetComponent<Animator>();			// Gets the camera animator
		blastArea = GetComponent<SphereCollider>();					// Gets the blast area sphere collider component
		blastArea.radius = Constants.control.BombBlastRadius;		// Sets the blast area to the level's bomb blast radius

		// The indicator is 20 UI units per unit of blast radius, e.g. a radius of 3 gives a 60 by
		// 60 indicator; particle start speed is radius times 2.5, so 7.5 here.
		blast.GetComponent<RectTransform>().sizeDelta = new Vector2 (20 * Constants.control.BombBlastRadius, 20 * Constants.control.BombBlastRadius);
		explosion.startSpeed = (Constants.control.BombBlastRadius/2) * 5;
		// Scales the blast indicator to equal the size of the blast area

		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> ();
		// Finds and gets the level item manager
		subTimer = Timer - (Timer/10);
	}

	public void Detonate ()								// When the player picks up the detonator
	{
		// Tutorial bombs ignore Detonate until their tutorial timer has cleared the flag after one
		// second.
		if(tutorialBomb == false)
		{
			// Layer 0 is the Default layer, so the bomb drops out of whatever pickup layer it was
			// on.
			gameObject.layer = 0;	
			// change the layer of the bomb so that it can no longer be picked up

			counter.enabled = true;		// enables the timer display
			blast.enabled = true;		// enables the blast visual display

			detonationTime = 0f;		// start tracking the time since it was detonated
		}
	}
	// Update is called once per frame
	void Update () 
	{
		// Nothing in this block runs until the arming delay below has set bombActive.
		if(bombActive == true)
		{
			if(tutorialBomb == true)
			{
				tutorialTimer += Time.deltaTime;
				if(tutorialTimer >= tutorialTime)
				{
					tutorialBomb = false;
				}
			}

			if (counter.enabled == true && explode == false)	// If the bomb has been detonated and has not exploded
			{
				// The display is written before the decrement, so it shows the value at the start
				// of this frame.
				counter.text = "" + Mathf.CeilToInt(Timer);		// shows the timer in whole numbers
				Timer -= Time.deltaTime;						// Detonation timer is counted down
				if (Timer <= 0)									// When the timer reaches zero
				{
					explode = true;								// tell the bomb to explode
				}	
				if(Timer <= subTimer)						// If the subtimer reaches the timer
				{
					if(bombFlashOn == true)					// If the bomb is flashing
					{									
						rend.material = material1;			// replace the material with the 1st material
						bombFlashOn = false;				// Tell the game the bomb is no longer flashing
					}
					else									// If the bomb isn't flashing
					{
						rend.material = materialDeath;		// Replace the material with the red flashing material
						bombFlashOn = true;					// Tell the game the bomb is flashing
						audioSource.clip = beep;			// Set the audio source to the beep 
						audioSource.Play();					// Play a beep
					}

					// The step is a tenth of the time left, so flashes come closer together as the
					// count nears zero.
					subTimer -= Timer/10;			// Put the timer back down
				}
			}
			else if (explode == true)			// If the bomb is exploding
			{
				// The exploded flag keeps the one-off explosion work to a single frame even though
				// explode stays true.
				if(exploded == false)			// And the bomb has not yet exploded
				{
					exploded = true;			// Set the bomb to exploded (so the explosion doesn't loop)
					explosion.Play();			// Play the explosion particle system
					audioSource.clip = explosionSound;	// Set the audio source to explosion
					audioSource.Play();			// Play an explosion
					blast.enabled = false;		// Stop showing the blast indicator display
					blastArea.enabled = true;	// Enable the blast area sphere collider
					// Destroying the parent removes this script with it, so the expT scale-up
					// below only runs for about half a second of frames.
					GameObject paraFab = gameObject.transform.parent.gameObject;	// Get the whole bomb game object
					Destroy(paraFab, 0.5f);		// Delete the bomb parent after a small amount of time
					rend.material = materialDeath;					// Material changes to the red death material
					cameraAnim.SetTrigger ("PlayerHit");	// Screen shakes to indicate the explosion			
				}

				// expT rises by 0.075 each frame from zero, so after 13 frames it passes 0.9 and
				// the renderer is hidden.
				if (expT > 0.9)				// The explosion timer scales up to the desired amount if it is not already
				{
					rend.enabled = false;	// Turns off the renderer when the bomb is nearly exploding
				}
				else if (expT < 1.0f)		// Scales up if the scale isn't reached already
				{					
					expT += expInc;			// Increments
				}
			}
		}
		if(bombActive == false)
		{
			activeTimer += Time.deltaTime;
			if(activeTimer >= activeTime)
			{
				bombActive = true;
			}
		}
	}
}
