using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Companion that follows the voxie, chases enemies reported by BearAttack and stops when the voxie
/// is home or dead.
/// </summary>
public class Bear : MonoBehaviour {
	private bool onGround;
	public NavMeshAgent agent;
	public GameObject voxie;
	public Animator anim;
	public float followSpeed;
	public float attackSpeed;
	public FriendlyMovement voxieInfo;
	public bool hasEnemy;
	public GameObject enemy;
	public bool done; //for when voxie is home - prevent other calls for setting anim and stopping agent
	public bool voxieDead;	
	public Vector3 voxieFinalDestination;
	public GameObject walkingTrailHolder;
	public ParticleSystem walkingTrail;
	private Vector3 startingPosition;
	public ItemManager manager;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		voxie = GameObject.FindGameObjectWithTag("Friendly");
		voxieInfo = voxie.GetComponent<FriendlyMovement>();
		voxieFinalDestination = voxieInfo.destination; //save the voxie's destination

		walkingTrail = walkingTrailHolder.GetComponent<ParticleSystem>(); //exhaust, dust particle effects
		walkingTrail.enableEmission = false;

		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager>();

		// The delay gives other scripts time to set hasBear and VoxieName before BearSwitch checks
		// them.
		Invoke ("BearSwitch", 0.25f);
	}

	public void BearSwitch() {		
		if(!Constants.control.hasBear) { //if the player doesn't get the bear for this level, it doesn't do anything
			gameObject.SetActive (false);
		} else if(Constants.control.hasBear && manager.VoxieName == string.Empty){ //if there's no voxie, set the bear inactive too
			gameObject.SetActive (false);
		}
		else{
			Invoke ("StartBear", 0.5f);
		}
	}

	public void StartBear() {
		manager.ShowBear ();
	}
	
	// Update is called once per frame
	void Update () {
		if(!Constants.control.gameOver) {
			// Runs once on landing: the position recorded here is where the bear returns if the
			// voxie dies.
			if(onGround == true && agent.enabled == false && done == false) { //bear can only start rolling once it's on the ground and when enabled in the manager script
				startingPosition = gameObject.transform.position;
				agent.enabled = true;
				SetMode ("Search");
			}
			else if(onGround == true && agent.enabled) {
				if(voxieInfo.home==false){
					if(voxieDead == false && voxieInfo.isDead){
						voxieDead = true;
					}
					// A destroyed enemy reads as null, so hasEnemy is cleared and the bear goes
					// back to following.
					if(enemy == null){ 
						hasEnemy = false;
					}
					if(hasEnemy && enemy!=null) { //if there is a visible enemy, it will attack
						agent.SetDestination(enemy.transform.position);
						SetMode ("Attack");
					} else if(voxieDead) { //If voxie dies it will walk to where he was
						agent.SetDestination(startingPosition);
					} else { //otherwise, it will follow voxie
						Vector3 dest = new Vector3(voxie.transform.position.x,
							voxie.transform.position.y,
							voxie.transform.position.z + .45f); //to make the bear not walk directly on top of the voxie				
						agent.SetDestination(dest);
					}
				}
				if(voxieInfo.home && done == false) { //if voxie goes home, it will too
					print ("Voxie is home!");
					SetMode("Home");
					done = true;
				}
				// Once the voxie is dead, reaching startingPosition leaves no path, which ends the
				// bear as Home.
				if(voxieDead) { //check for when the bear gets to his destination - has no path - and set mode to home

					float dist = agent.remainingDistance;
					if(agent.hasPath == false && done == false) {
						SetMode ("Home");
						done = true;
					}
				}
			}
		}
		else{
			// Stops all agent movement once the game is over.
			agent.enabled = false;
		}
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.collider.tag=="Ground"){
			onGround = true;
		}
	}

	
	/// <summary>
	/// Unknown mode names fall through to a slow walk at attack speed; Home leaves agent.speed
	/// unchanged.
	/// </summary>
	public void SetMode (string whichMode) {
		switch(whichMode) {
		case "Search":
			anim.speed = 1;
			agent.speed = attackSpeed;
			anim.SetTrigger ("Walk");
			walkingTrail.enableEmission = true;
			break;
		case "Attack":
			anim.speed = 1;
			agent.speed = attackSpeed;
			anim.SetTrigger ("Attack");
			walkingTrail.enableEmission = false;
			break;
		case "Follow":
			anim.SetTrigger ("Walk");
			anim.speed = .5f;
			agent.speed = followSpeed;
			walkingTrail.enableEmission = true;
			break;
		case "Home":
			anim.SetTrigger ("Home");
			anim.speed = 1;
			walkingTrail.enableEmission = false;
			break;
		default:
			anim.SetTrigger ("Walk");
			anim.speed = .5f;
			agent.speed = attackSpeed;
			walkingTrail.enableEmission = true;
			break;
		}
	}

}
