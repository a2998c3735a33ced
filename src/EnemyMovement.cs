/*
 * Moves one enemy: it spawns frozen in place, falls under physics once released, and on touching
 * ground a NavMeshAgent walks it through one random point from each waypoint set toward a spot on
 * the player's line. A friendly entering its trigger becomes the target instead. Update runs all
 * per-frame state: spawn release, retargeting, hit stun and freeze (both zero nav.speed, then
 * restore it to speed), timed attacks on the friendly or the player, and removal once dead. The
 * collision and trigger callbacks only set onGround, attackee and friendlyInRange for Update to
 * read. SinkEnemy and EnemyExplosion are public hooks for death effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMovement : MonoBehaviour
{
    /// <summary>
    /// Serves both as the interval between attacks and as the stun length after a hit.
    /// </summary>
    public float timeBetweenAttacks = 0.5f;

    public float speed;
    public int attackDamage;
    public NavMeshAgent nav;
	public Transform player;
	private Rigidbody rb;
	private bool onGround;
	public EnemyHealth enemyHealth;
	public bool hit;
	public bool frozen;
	public float frozenTime;
	public float frozenEndTime;
	private PlayerHealth playerHealth;
	private float hitTimer;
	private bool isSinking;
	private bool friendlyInRange;
	public GameObject attackee;
	public float deathTimer;
	private float attackTimer;
	public bool willHunt;
	public bool hasTarget;
	public GameObject targetImage;
	public GameObject deathBurstHolder;
	public GameObject walkingTrailHolder;
	public ParticleSystem walkingTrail;
	private PlayerInfo levelSettings;
	public bool useWayPoints;
	private bool chasingFriendly;
	private Vector3 finalDestination;
	private int whichWaypoint;
	/// <summary>
	/// Holds one position per waypoint set, in level order, with finalDestination last;
	/// whichWaypoint indexes into it.
	/// </summary>
	public List<Vector3> waypoints = new List<Vector3>();
	private Vector3 currentDestination;

	private bool spawnCheck; //check to see if enemies have left the spawn point;
	private float spawnCheckTimer;
	private float spawnCheckTime = 2f; // time in seconds before enemies are considered outside spawn point

	private float sinkSpeed = 1f;


	/// <summary>
	/// The agent is disabled and the body kinematic so the enemy holds still until SpawnEnemy runs.
	/// nav.speed is copied from speed here, so speed must already be set on the component.
	/// </summary>
	private void Awake()
	{
		rb = GetComponent<Rigidbody>();
		nav = GetComponent<NavMeshAgent>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		frozenEndTime = Constants.control.FreezeTime;
		levelSettings = GameObject.FindGameObjectWithTag("LevelInfo").GetComponent<PlayerInfo>();
		playerHealth = levelSettings.playerHealthHolder.GetComponent<PlayerHealth>();
		enemyHealth = GetComponentInChildren<EnemyHealth>();
		nav.enabled = false;
		nav.speed = speed;
		rb.isKinematic = true;

		// The integer Random.Range excludes its upper bound, so n is 1 or 2 and willHunt is set
		// about half the time.
		int n = Random.Range(1, 3);
		if(n == 1)
		{
			willHunt = true;
		}
		// The x offset is spread across [-1, 1], while y and z come from the player at Awake: a
		// player at (0, 0, -10) with xDest 0.4 gives (0.4, 0, -10).
		float xDest = Random.Range(-1f, 1f);
		finalDestination = new Vector3(xDest, player.position.y, player.position.z);
		walkingTrail = walkingTrailHolder.GetComponent<ParticleSystem> ();
		walkingTrail.enableEmission = false;
		if(levelSettings.wayPointSets.Length == 0)
		{
			currentDestination = finalDestination;
		}else
		{
			SetWaypoints();
			useWayPoints = true;
		}

	}

	private void SetWaypoints()
	{
		for(int i = 0; i < levelSettings.wayPointSets.Length; i++)
		{
			// The exclusive upper bound lets any index from 0 to Length - 1 be chosen.
			int randNumber = Random.Range(0, levelSettings.wayPointSets[i].wayPoints.Length);
			waypoints.Add(levelSettings.wayPointSets[i].wayPoints [randNumber].position); 
		}
		waypoints.Add(finalDestination);
	}

	private void SetTarget()
	{
		// A friendly in range overrides both the waypoints and the final destination.
		if (attackee == null) {
			if (!useWayPoints) {
				nav.SetDestination (finalDestination);
			} else {
				currentDestination = waypoints [whichWaypoint];
				// A waypoint whose z is already ahead of the enemy is skipped by recursing to the
				// next one; the last entry is finalDestination, which always ends the chain.
				if (whichWaypoint < waypoints.Count - 1 && gameObject.transform.position.z < currentDestination.z) {
					whichWaypoint++;
					SetTarget ();
				} else {
					
					nav.SetDestination (currentDestination);
				}

			}
		} else {
			nav.SetDestination(attackee.transform.position);
		}
	}

	private void Update()
	{
		if (Constants.control.gameOver == false) {
			
			//Стоинг чековер для враждебных спаунящихся
			if (spawnCheck == false && !Constants.control.paused) {
				spawnCheckTimer += Time.deltaTime;
				// The timer only advances while unpaused; at 2 s physics and the collider are
				// switched on.
				if (spawnCheckTimer >= spawnCheckTime) {
					SpawnEnemy ();
				}
			}


			// onGround is set only by OnCollisionEnter, so the agent stays off until the enemy has
			// landed.
			if (onGround && enemyHealth.currentHealth > 0) {
				nav.enabled = true;

				if (nav.speed != 0) {
					walkingTrail.enableEmission = true;
				} else {
					walkingTrail.enableEmission = false;
				}

				//Стоинг таргет чекс
				if (attackee != null && !chasingFriendly) {
					chasingFriendly = true;
					SetTarget ();
				} else if (attackee == null && chasingFriendly) {
					chasingFriendly = false;
					SetTarget ();
				} else if(nav.hasPath == false) {
					SetTarget();
				}

				// Advances to the next waypoint within 0.25 units of the current one, but not
				// while chasing or once heading to the final destination.
				if (useWayPoints && currentDestination != finalDestination && nav.remainingDistance < 0.25f && !chasingFriendly && nav.hasPath == true) {
					

					whichWaypoint++;
					SetTarget ();
				} 
			} 

			//Доиг эврисинг когда враждебные менз должны не двигаться
			if (enemyHealth.currentHealth <= 0) {
				// Runs every frame while health is at or below zero, keeping the body inert and
				// the collider off.
				nav.enabled = false;
				rb.isKinematic = true;
				GetComponent<BoxCollider> ().enabled = false;
				enemyHealth.enemyAnim.speed = 1f;
				walkingTrail.Stop();
				walkingTrail.enableEmission = false;
			}

			if (enemyHealth.isDead && targetImage != null) {
				targetImage.SetActive (false);
			}

			if(Constants.control.smartShotOn == false && targetImage != null)
			{
				targetImage.SetActive (false);
			}

			if (hit)
			{
				hitTimer += Time.deltaTime;
				nav.speed = 0;
				if(hitTimer > timeBetweenAttacks)
				{
					hit = false;
					hitTimer = 0f;
					nav.speed = speed;
				}
			}
			//Когда враждебный ошибся, они не двигаются но когда хитимер ведёт, они снова двигается

			if(frozen && enemyHealth.currentHealth > 0 )
			{
				frozenTime += Time.deltaTime;
				// The freeze effect is applied only on the frame speed is still non-zero, so it is
				// not reapplied each frame.
				if(nav.speed != 0f)
				{
					nav.speed = 0f;
					enemyHealth.FreezeEnemy (true);
					enemyHealth.enemyAnim.speed = .01f;
				}
				if(frozenTime >= frozenEndTime) 
				{
					nav.speed = speed;
					frozen = false;
					enemyHealth.enemyAnim.speed = 1f;
					enemyHealth.FreezeEnemy (false);
				}
			}
			//Когда замерзшие, им займёт время для оттаивания. когда они двигаются, они нормально возвращаются к работе, но они замерзлы

			if(playerHealth.isDead)
			{
				nav.enabled = false;
			}
			//Если хэлс игрока будет ниже нуля, все враждебные снова перестают двигаться

			if(isSinking)
			{
				transform.Translate(-Vector3.up * sinkSpeed * Time.deltaTime);
			}
			//Когда враг тонет


			//Когда враг атакует дружественного

			attackTimer += Time.deltaTime;
			if(attackee != null)
			{
				// Attack resets attackTimer, which spaces hits timeBetweenAttacks apart.
				if(attackTimer >= timeBetweenAttacks && friendlyInRange && attackee.GetComponent<FriendlyMovement>().health > 0 && enemyHealth.currentHealth > 0)
				{
					Attack ();
					print("Attack!");
				}
			}
			else if(attackTimer >= timeBetweenAttacks && enemyHealth.currentHealth > 0 && Vector3.Distance(transform.position, finalDestination) < 0.25f)
			{
				// An enemy that reached the player's line with no friendly to attack hits the player.
				attackTimer = 0f;
				playerHealth.TakeDamage(attackDamage);
			}

			if(enemyHealth.isDead)
			{
				deathTimer += Time.deltaTime;
				// The enemy is destroyed 2.25 s after isDead is first seen.
				if(deathTimer > 2.25f)
				{
					Destroy(gameObject);
				}
			}
		} else {
			nav.enabled = false;

		}

	}

	private void FixedUpdate()
	{

	}

	private void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.tag == "Ground")
		{
			onGround = true;
			enemyHealth.enemyAnim.SetTrigger("onGround");
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only one attackee is kept: a second friendly entering replaces it, and any friendly
		// leaving clears it.
		if(other.tag == "Friendly")
		{
			attackee = other.gameObject;
				print ("Friendly in range");
			friendlyInRange = true;

		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.tag == "Friendly")
		{
			attackee = null;
			friendlyInRange = false;
		}
	}

	public void SinkEnemy()
	{
		// At sinkSpeed 1 the enemy drops about 1.5 units before the delayed Destroy removes it.
		isSinking = true;
		Destroy(gameObject, 1.5f);
	}


	public void SpawnEnemy()
	{
		spawnCheck = true;
		rb.isKinematic = false;
		GetComponent<BoxCollider> ().enabled = true;
	}

	private void Attack()
	{
		attackTimer = 0f;
		if(attackee.GetComponent<FriendlyMovement>().health > 0)
		{
			attackee.GetComponent<FriendlyMovement>().TakeDamage(attackDamage);
		}
	}

	bool exploded;
	GameObject explosion;
	public void EnemyExplosion(){
	// The exploded flag makes repeat calls spawn just one burst, turned 180 degrees about y from
	// the enemy.
	if (!exploded) {
				exploded = true;
				print ("exploding enemy");
				Quaternion deathBurstRotation = Quaternion.Euler (0, gameObject.transform.rotation.eulerAngles.y + 180, 0);
				explosion = (GameObject)Instantiate (deathBurstHolder, gameObject.transform.position, deathBurstRotation);
				// Invoke finds the method by its name string, so renaming ExplodeMe stops the
				// burst from playing.
				Invoke ("ExplodeMe", .15f);
		}
	}

	void ExplodeMe(){
		print ("explosion position = " + explosion.transform.position);
		explosion.GetComponent<ParticleSystem> ().Play ();
	}
}
