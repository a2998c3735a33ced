using UnityEngine;

/// <summary>
/// A timed pickup that freezes every living enemy when collected, or melts away after killTime.
/// </summary>
public class Freezer : MonoBehaviour 
{
	public float killTime;			// Amount of time the item is on screen for
	private bool isHit;				// If the item has been collected
	private ParticleSystem particles;	// Attached particle system
	private BoxCollider boxColl;	// Release box collider
	private Animator anim;			// Animator component
	private float killTimer;		// Internal item timer
	private bool kill;				// If the item is ready to be destroyed
	// Use this for initialization
	void Awake () 
	{
		particles = GetComponentInChildren<ParticleSystem>();	// Initial
		boxColl = GetComponent<BoxCollider> ();					// Assigning
		anim = GetComponent<Animator> ();						// of components
	}

	// Update is called once per frame
	void Update () 
	{
		if(kill == false && isHit == false && Constants.control.paused == false)	// if the item isn't killed yet, isn't collected and the game isn't paused
		{
			killTimer += Time.deltaTime;		// Once the timer reaches the designated time
			if (killTimer >= killTime)			// destroy it
			{
				kill = true;
				anim.SetTrigger ("Melt");
				boxColl.enabled = false;
				Destroy (gameObject, 0.25f);
			}
		}
	}
		
	public void FreezeEnemies ()				// When the item is collected
	{
		if (isHit == false)						// If the item hasn't been hit
		{
			isHit = true;						// Set it to hit
			anim.SetTrigger ("Kill");			// Set the animator kill animation to play
			boxColl.enabled = false;			// Disable the item collider
			Destroy (gameObject, 1f);			// destory it (backup in case animator isn't responsive)
			particles.Play ();					// play item's particle effect

			// Only objects tagged Enemy are affected, and each must carry EnemyMovement and a
			// child EnemyHealth.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");	// Get all enemies

			print ("enemies to freeze = " + enemies.Length);
			foreach (GameObject enemyGO in enemies)
			{
				EnemyMovement eMove = enemyGO.GetComponent<EnemyMovement>();	// get the enemy movement script of all enemies
				// Enemies at zero health are skipped so dead enemies are not frozen.
				if(eMove.GetComponentInChildren<EnemyHealth>().currentHealth > 0) // if they are not dead
				{
					eMove.frozen = true;		// Set the enemy movement script to frozen
					// Resetting frozenTime restarts the freeze for enemies that were already
					// frozen.
					eMove.frozenTime = 0f;		// Set the frozen time to 0 so the timer will start again
				}
			}
		}
	}
	public void Spawned ()						// on the animator spawned function
	{
		boxColl.enabled = true;					// enable the collider (backup in case awake doesn't do so)
	}
}
