/*
 * Relays SpawningEnemy and StartSinking to the EnemyMovement on a parent, which Start caches
 * before either call.
 */
using UnityEngine;

public class EnemySinkStart : MonoBehaviour {
	private EnemyMovement enemyMovement;
	// Use this for initialization
	void Start () {
		enemyMovement = GetComponentInParent<EnemyMovement>();
	}

	public void SpawningEnemy() {
		enemyMovement.SpawnEnemy();
	}

	public void StartSinking() {
		enemyMovement.SinkEnemy();
	}

}
