/*
 * Drives the rescued character from landing to either reaching its goal or dying. Start picks a
 * destination 1 to 2 units left or right of x = 0 at the player's z, builds the chosen model under
 * voxieHolder and registers voxieName with ItemManager. Update keeps nav speed at zero until the
 * agent is grounded and has a path, stops it for recoveryTime after each TakeDamage, and marks it
 * home once the path runs out. When health reaches zero it plays death, sinks and destroys itself.
 * Bear reads the public home, isDead and destination fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FriendlyMovement : MonoBehaviour {
	[Header("Which voxie")]
	public GameObject whichVoxie; //the selected voxie - plug in prefab here
	public string voxieName;
	public GameObject voxieHolder; //parent for selected voxie - so innermost script shifts position etc, not outermost parent object
	private GameObject voxieModel; //innermost selected voxie model
	[Header("Voxie Model Placeholder - gets turned off by game")]
	public GameObject voxieTemp;

	[Header("Settings")] 
	public float speed;
	public int health;
	public Slider healthSlider;
	public Image healthSliderImage;
	public Text healthText;
	public float recoveryTime; //time between moving again after hit
	public GameObject huntSensor;
	public AudioClip[] hurt;
	public AudioClip[] deadSound;
	private AudioSource audioSource;

	private Transform player; 
	private Rigidbody rb;
	private bool onGround;
	private Material startMaterial;
	private float hitTimer;
	private Animator anim;
	private NavMeshAgent nav;
	private SphereCollider coll;
	private float endTextCount = 0.0f;

	private CanvasGroup healthGroup;
	
	public Vector3 destination;
	public bool home;
	private bool isSinking;
	public bool hit;
	public bool destinationSet;
	private int fullHealth;
	public bool isDead;
	private ItemManager manager;
	private PlayerInfo levelSettings;


	void Start() {
		audioSource = GetComponent<AudioSource> ();
		nav = GetComponent<NavMeshAgent>();
		levelSettings = GameObject.FindGameObjectWithTag ("LevelInfo").GetComponent<PlayerInfo> ();
		player = levelSettings.player.transform;
		anim = GetComponent<Animator>();
		healthGroup = GetComponentInChildren<CanvasGroup>();
		// The agent is enabled with zero speed so it can plan a path without moving; Update raises
		// the speed later.
		nav.enabled = true;
		nav.speed = 0;
		coll = GetComponent<SphereCollider>();

		//pick a distance between 1.0f and 2.0f
		float distance = Random.Range (1.0f, 2.0f);
		// Integer Random.Range excludes the max, so startSide is 0 or 1; a 0 flips a distance such
		// as 1.4 to -1.4, putting the goal on the left.
		int startSide = Random.Range (0, 2);
		if(startSide==0){
			distance = -1.0f * distance;
		}
		destination = new Vector3 (distance, .5f, player.position.z);
		// Both counters go up here; friendliesOnscreen goes down again on reaching home or on
		// death.
		Constants.control.friendlyOnscreen = true;
		Constants.control.friendliesOnscreen += 1;
		healthGroup.alpha = 0;
		healthText.text = " ";
		fullHealth = health;
		onGround = true;

		// The model spawns at the origin, is turned 180 degrees and scaled fivefold, then is
		// parented under voxieHolder and placed half a unit below it.
		voxieModel = (GameObject)Instantiate (whichVoxie, Vector3.zero, Quaternion.identity);
		voxieModel.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
		voxieModel.transform.localScale = new Vector3 (5f, 5f, 5f);
		voxieModel.transform.parent = voxieHolder.transform;
		voxieModel.transform.localPosition = new Vector3 (0f, -.5f, 0f);

		voxieTemp.GetComponent<Renderer> ().enabled = false;
		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager>();
		// Bear.BearSwitch reads this name after a delay and deactivates the bear if it is empty.
		manager.VoxieName = voxieName;
	}

	void Update () {
		if(healthText.text == "YAY!") { //reset voxie's text about three seconds after finishing
			endTextCount += Time.deltaTime;
			if(endTextCount >=3.0f) {
				healthText.text = string.Empty;
			}
		}
		if(!Constants.control.gameOver) {
			// destinationSet turns true only once a path exists, so the arrival check below cannot
			// fire before pathing starts.
			if (onGround && nav.hasPath && nav.enabled && !home) {
				destinationSet = true;
				nav.speed = speed;
			}
			if(hit) { //if the voxie has been hit it can't move for a certain amout of time
					  //set in the recovery time value
				hitTimer += Time.deltaTime;
				nav.speed = 0;
				// The isHurt flag means the text and the panel are set once per hit, not every
				// frame.
				if(!anim.GetBool("isHurt")){
					anim.SetBool("isHurt", true);
					// Integer range 0 to 3 matches the four cases, so displayString is always
					// filled.
					int whichString = Random.Range(0, 4);
					string displayString = string.Empty;
					switch(whichString){
						case 0: 
							displayString = "!";
						break;
						case 1: 
							displayString = "HELP!";
						break;
						case 2: 
							displayString = "EEP!";
						break;
						case 3: 
							displayString = "YOUCH!";
						break;
					}
					healthText.text = displayString;
					healthGroup.alpha = 1;
					print("Hurt " + health.ToString());
				}
				
				// A hit during recovery resets hitTimer to zero in TakeDamage, so repeated hits
				// lengthen the stop.
				if(hitTimer > recoveryTime) {
					hit = false;
					nav.speed = speed;
					healthGroup.alpha = 0;
					healthText.text = " ";
					anim.SetBool("isHurt", false);
				}
			}

			if(nav.enabled && destinationSet) {
				float dist = nav.remainingDistance;
				// Arrival is read as the path running out; setting home makes this run once.
				if(!nav.hasPath && destinationSet && !home){
					print ("friendly home");
					anim.SetTrigger ("Home");
					Constants.control.friendliesOnscreen -= 1;
					home = true;
					manager.voxieHome = true; 
					transform.tag = "Untagged";
					huntSensor.GetComponent<SphereCollider>().enabled = false;
					nav.speed = 0f;
					healthText.text = "YAY!";
					healthGroup.alpha = 1;
					healthSlider.GetComponent<CanvasGroup>().alpha = 0;
				}
			}
			// isDead makes the death sequence run once.
			if(health <= 0 && !isDead) {
				audioSource.clip = deadSound[Random.Range(0, deadSound.Length)];
				audioSource.Play();
				isDead = true;
				Constants.control.friendliesOnscreen -= 1;
				anim.SetTrigger ("Dead");
				nav.enabled = false;
				coll.enabled = false;
				base.GetComponent<BoxCollider>().enabled = false;
				isSinking = true;
				Destroy(gameObject , 1.0f);
				healthGroup.alpha = 1;
				healthText.text = ("OH NO!");
			}
			if(isSinking) {
				// Sinks one unit per second until the one-second Destroy takes effect.
				transform.Translate(-Vector3.up * 1.0f * Time.deltaTime);
			}
		}
		else {
			nav.enabled = false;
		}
	}

	/// <summary>
	/// Speed stays zero here; Update raises it once the agent is grounded with a path.
	/// </summary>
	public void Spawned() {
		anim.SetTrigger("Spawned");
		nav.SetDestination (destination);
	}

	/// <summary>
	/// Landing re-enables the agent and re-sends it to the destination at zero speed.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.tag=="Ground") {
			onGround = true;
			nav.enabled = true;
			nav.SetDestination (destination);
			nav.speed = 0;
			print("collision called");
		}

	}
	
	public void TakeDamage(int amount) {
		if(health>0){ //check that the enemy hasn't already killed the voxie. had issue with damage freezing at 14
			health -= amount;
			audioSource.clip = hurt[Random.Range(0, hurt.Length)];
			audioSource.Play();
			hit = true;
			hitTimer = 0f;
			healthSlider.value = health;
			// With a fullHealth of 20, the bar turns red at 5 or less, yellow at 10 or less, and
			// green above that.
			if(health<=fullHealth*0.25){
				healthSliderImage.color = Color.red;
			}
			else if(health<=fullHealth*.5){
				healthSliderImage.color = Color.yellow;
			}
			else{
				healthSliderImage.color = Color.green;
			}
		}

	}

}
