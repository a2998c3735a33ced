using UnityEngine;

public class explosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes the effect object five seconds after spawning, whatever still plays.
        Destroy(gameObject, 5);
	}
	
}
