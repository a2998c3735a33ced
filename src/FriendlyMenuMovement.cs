/*
 * Spawns a voxie model from Resources under the holder, drops the agent onto one of the
 * destinations and then loops. Update adds frame time to walkTime, and once walkTime reaches
 * walkTimeMax while waiting, it picks a destination, starts the Running animation and schedules
 * SetWaiting 0.2 s later. After that, Update watches the agent's velocity; when it reads zero, it
 * clears the animation flags and sets waiting again, so the timer can start the next walk.
 * UpdateDestination sends the agent to a given point through the same delayed hand-off.
 */
using UnityEngine;

/// <summary>
/// Menu companion that walks to a destination after a pause (on the main menu screen it
/// alternates between the first two, elsewhere it is random), then idles until the agent
/// stops. Each pause is redrawn between 5 and 10 seconds.
/// </summary>
public class FriendlyMenuMovement : MonoBehaviour
{

	NavMeshAgent nav;
	Animator anim;
	/// <summary>
	/// The walk timer can fire only while this is true, and only SetWaiting clears it, which lets
	/// the zero-velocity stop check run.
	/// </summary>
	bool waiting = true;

	public GameObject[] destination;   
	public GameObject holder;
	public GameObject whichVoxie;
	public string voxieName;
	float walkTimeMax = 5f;
	GameObject voxie;
	public bool MainMenuScreen;
	/// <summary>
	/// Main-menu toggle: false sends the next walk to index 1 and true sends it to index 0, so the
	/// first main-menu walk goes to destination[1].
	/// </summary>
	bool dest1;

	// Use this for initialization
	void Start () {
		nav = gameObject.GetComponent<NavMeshAgent> ();
		// The integer Random.Range excludes its max, so each companion gets an avoidance priority
		// from 30 to 98.
		nav.avoidancePriority = Random.Range (30, 99);
		nav.enabled = true;
		anim = gameObject.GetComponent<Animator> ();
		currentDestination = Random.Range (0, destination.Length);
		Vector3 temp = destination [Random.Range (0, destination.Length)].transform.position;
		temp.y += 0.25f;
		transform.position = temp;
		MakeVoxie ();
		if (GameObject.FindGameObjectWithTag ("Manager") != null) {
			// Companions are parented under the object tagged Manager when one exists; otherwise
			// they stay at the scene root.
			gameObject.transform.parent = GameObject.FindGameObjectWithTag ("Manager").transform;
		}
	}

	void MakeVoxie(){
		whichVoxie = (GameObject)Resources.Load (voxieName);
		voxie= (GameObject)Instantiate (whichVoxie, holder.transform.position, Quaternion.identity);
		voxie.transform.localScale = new Vector3 (2f, 2f, 2f);
		if (MainMenuScreen) {
			voxie.transform.rotation = Quaternion.Euler (0, 90, 0);
		}else{
			voxie.transform.rotation = Quaternion.Euler (0, 0, 0);
		}
		voxie.transform.parent = holder.transform;
	}


	void Update(){
		walkTime += Time.deltaTime;
		// walkTimeMax starts at 5, so the first walk begins 5 s after spawning. walkTime resets to
		// 0 below, so the 0.2 s window in which waiting is still true cannot fire a second walk.
		if (walkTime >= walkTimeMax && waiting) {
			if (MainMenuScreen) {
				if (dest1) {
					currentDestination = 0;
					dest1 = false;
				} else {
					currentDestination = 1;
					dest1 =true;
				}
			} else {
				currentDestination = Random.Range (0, destination.Length);
			}
			nav.SetDestination (destination[currentDestination].transform.position);
			anim.SetBool ("Running", true);


			walkTimeMax = Random.Range (5f, 10f);
			// The delay keeps the zero-velocity check below from ending the walk before the agent
			// has started to move.
			Invoke ("SetWaiting", 0.2f);
			walkTime = 0;
		}
		// Runs once per stop. Setting waiting back to true hands control back to the timer, which
		// keeps counting from the moment the walk began.
		if (nav.velocity == Vector3.zero && !waiting) {
			anim.SetBool ("Running", false);
			anim.SetBool ("Walking", false);
			waiting = true;
		}
	}

	float walkTime;
	Vector3 startPosition;

	int currentDestination;

	void SetWaiting(){
		waiting = false;
	}

	/// <summary>
	/// Unlike the timed walks, this also sets the speed to 1, and resetting walkTime gives the
	/// agent a full pause before the timer picks its own destination again.
	/// </summary>
	public void UpdateDestination(Vector3 position){
		nav.SetDestination (position);
		anim.SetBool ("Running", true);
		nav.speed = 1f;
		walkTime = 0;
		Invoke ("SetWaiting", 0.2f);
	}
		

}
