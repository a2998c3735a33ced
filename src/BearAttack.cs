using UnityEngine;

/// <summary>
/// Trigger around the bear that picks up an enemy to chase, then cools down for attackTime.
/// </summary>
public class BearAttack : MonoBehaviour {
	public Bear bear;
	public SphereCollider coll;
	public float attackTime = .75f; //amount of time until bear is able to attack again
	public float timer;
	public bool isAttacking;
	private AudioSource audioSource;

	void Start() {
		audioSource = GetComponent<AudioSource> ();
		bear = transform.parent.gameObject.GetComponent<Bear> ();
		coll = GetComponent<SphereCollider> ();
	}

	void Update(){
		if(isAttacking){
			// The collider stays off during the cooldown so no new enemy is picked until it ends.
			coll.enabled = false;
			timer += Time.deltaTime;
			if(timer >= attackTime) {
				isAttacking = false;
				timer = 0.0f;
				coll.enabled = true;
				// Clearing hasEnemy after the cooldown sends the bear back to following unless a
				// new enemy enters.
				bear.hasEnemy = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider other) { //should attack enemies
		if(other.tag == "Enemy" && isAttacking ==false) {
			bear.enemy = other.gameObject; //sets the enemy so we can track where it's going.
			bear.hasEnemy = true;			
			isAttacking = true;
			audioSource.Play();
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.tag == "Enemy") {
		}
	}
}
