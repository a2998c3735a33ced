using UnityEngine;

public class LSCamera : MonoBehaviour {
	public Animator anim;
	// Use this for initialization
	void Start () {
		// Replaces any Animator assigned in the Inspector with the one on this object.
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
