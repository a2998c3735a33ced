using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Tracks one enemy's health, health bar display, death handling, item drops and score/kill
/// updates; hits are gathered in damageToInflict and applied at most once per frame in Update.
/// </summary>
public class EnemyHealth : MonoBehaviour {
	public bool isDead;
	public int health;
	public int currentHealth;
	public int PointValue;
	public Slider healthbar;
	public Image fill;
	public Image fillBackground;

	private bool hit;
	private float hitTimer;

	private int fullHealth;
	private float showHealth = 5.0f;

	public Animator enemyAnim;
	public GameObject enemyModel;
	private Material startMaterial;
	public Material frozenMaterial;
	private Renderer modelRend;

    private ItemManager manager;
	private int damageToInflict; //needed to allow the health to unpdate only once per frame
							 //otherwise, the whole shootgun could fire and be applied to multiple enemies
	private bool enemyCountUpdated;

	[Header("Sound files")]
	public AudioClip[] hurtSounds;
	public AudioClip[] deadSounds;
	private AudioSource audioSource;
	private float audioPitch;

	private BoxCollider boxCollider;
	public bool canSpawn = true;
	public bool forceItem = false; // for spawning specific item (ex: Dizzy for jelly)
	public string forceWhichItem = string.Empty;

	public AudioClip bearSound;

	void Awake(){
		audioSource = GetComponent<AudioSource> ();
		audioPitch = Random.Range (1.25f, 1.75f);
		audioSource.pitch = audioPitch;

		boxCollider = GetComponent<BoxCollider>();
		currentHealth = health;
		healthbar.maxValue = health;

		enemyAnim = GetComponentInChildren<Animator> ();
		modelRend = enemyModel.GetComponent<Renderer>();
		startMaterial = modelRend.material;

		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> ();

	}

	void Update() {
		if(isDead==false) {
			// showHealth is set to 0 on a hit and counts up; the bar stays visible while it is
			// under 2, and deltaTime is added twice per frame here, so it actually shows for about
			// 1 second.
			if(showHealth<2.0f){ //ensure health bar only is shown for 2 seconds
				showHealth+=Time.deltaTime;
				fill.GetComponentInChildren<CanvasRenderer> ().SetAlpha (1.0f);
				fillBackground.GetComponentInChildren<CanvasRenderer> ().SetAlpha (1.0f);
				showHealth+=Time.deltaTime;
			}
			else{
				fill.GetComponentInChildren<CanvasRenderer> ().SetAlpha (0.0f);
				fillBackground.GetComponentInChildren<CanvasRenderer> ().SetAlpha (0.0f);
			}
			// Damage from every source this frame lands as one hit, so one hurt sound and one
			// death check, not one per pellet.
			if(damageToInflict>0 && currentHealth>0) {
				Constants.control.comboCount += Constants.control.shotDamage;
				manager.UpdateCombo (); 
				currentHealth -= damageToInflict;
				damageToInflict = 0;
				// isDead is set before anything else so the death branch, drops and kill count run
				// only once per enemy.
				if(currentHealth<=0 && isDead==false) {
					isDead = true;
					GetComponentInParent<EnemyMovement>().EnemyExplosion();
					boxCollider.enabled = false;
					fill.GetComponentInChildren<CanvasRenderer> ().SetAlpha (0.0f);
					fillBackground.GetComponentInChildren<CanvasRenderer> ().SetAlpha (0.0f);
					// Setting showHealth above 2 keeps the bar hidden after death.
					showHealth = 5.0f;
					enemyAnim.SetTrigger("isDead");
					Constants.control.killCount+=1;
					if(forceItem){
						manager.forceItemSpawn(transform.position, forceWhichItem);
					}
					else if(canSpawn){ //the lemon never spawns items on death, as otherwise they would keep respawning
						manager.spawnItem(transform.position);
					}
					UpdateEnemyCount();
					manager.scoreIncrement = PointValue;
					manager.UpdateScore();	
					audioSource.clip = deadSounds[Random.Range(0, deadSounds.Length)];
					audioSource.Play();
				} else {
					showHealth = 0.0f;
					enemyAnim.SetTrigger("isHit");
					audioSource.clip = hurtSounds[Random.Range(0, hurtSounds.Length)];
					audioSource.Play();
				}
				healthbar.value = currentHealth;
				// Colour thresholds use the starting health: with health 40, 10 or less is red, 20
				// or less is yellow, anything higher is green.
				if(healthbar.value<=health*0.25){
					fill.color = Color.red;
				}
				else if(healthbar.value<=health*0.5){
					fill.color = Color.yellow;
				}
				else{
					fill.color = Color.green;
				}
				if(GetComponentInParent<EnemyMovement>().targetImage != null){
					GetComponentInParent<EnemyMovement>().targetImage.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Guarded by enemyCountUpdated so a second death path cannot decrement enemiesRemaining twice.
	/// </summary>
	void UpdateEnemyCount() {
		if(!enemyCountUpdated){ //enemy should only decrease the count once
			enemyCountUpdated = true; 
			manager.killCount+=1;
			manager.enemiesRemaining-=1;
			manager.enemiesRemainingText.text = manager.enemiesRemaining.ToString();
			print("updated enemiesRemaining");
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Bomb") {
			Bomb tempBomb = other.gameObject.GetComponent<Bomb>();
			// Only bombs flagged exploded deal damage; any other bomb touching the enemy is
			// ignored.
			if(tempBomb.exploded){ //ensure the damage is only done by the player's bomb, not the bomb dropped by the cave
				if(Constants.control.gameOver==false){
					DamageEnemy (Constants.control.BombDamage);
				}	
				manager.enemiesHitByBomb+=1;
				// The bomb prompt appears only for the first enemy a bomb hits in the level, since
				// the counter keeps rising past 1.
				if(manager.enemiesHitByBomb==1){				
					manager.ShowPrompt("Bomb");
				}


			}
		}
		if(other.tag=="Bear"){
			DamageEnemy (100);
		}
	}

	/// <summary>
	/// Damage is only queued here and applied in Update; calls after health reaches 0 are ignored.
	/// </summary>
	public void DamageEnemy(int damage) { //called from Shotgun script
		if(currentHealth>0){ //if enemy is already dead, don't cause additional damage.
			damageToInflict+=damage; //add damage so whole shot counts on a single frame
		}
	}

	/// <summary>
	/// startMaterial is captured in Awake, so unfreezing restores the model's original material.
	/// </summary>
	public void FreezeEnemy(bool freeze) { //called from the Bomb script
		if(freeze){
			modelRend.material = frozenMaterial;
		} else{
			modelRend.material = startMaterial;
		}
	}
}
