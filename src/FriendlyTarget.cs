/*
 * Sets this object as the target of entering enemies that hunt and have no target, and clears the
 * target on exit only if it was this object.
 */
using UnityEngine;

public class FriendlyTarget : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Enemy"){
			EnemyMovement tempEnemy = other.GetComponent<EnemyMovement>();
			if(tempEnemy.willHunt && !tempEnemy.hasTarget){
				tempEnemy.hasTarget = true;
				tempEnemy.attackee = gameObject;
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.tag=="Enemy"){
			EnemyMovement tempEnemy = other.GetComponent<EnemyMovement>();
			if(tempEnemy.willHunt && tempEnemy.hasTarget && tempEnemy.attackee==gameObject){
				tempEnemy.hasTarget = false;
				tempEnemy.attackee = null;
			}
		}
	}

}
