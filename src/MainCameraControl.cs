/*
 * Relays camera-side calls to the player's PlayerAim and the manager's ItemManager components,
 * looking each up at call time.
 */
using UnityEngine;

public class MainCameraControl : MonoBehaviour {

    public GameObject manager;
    public GameObject player;


	public MainCameraControl () {}

	public void StartVoxie() {
		player.GetComponent<PlayerAim> ().StartVoxieJump ();
		print ("camera move voxie");
	}// end StartVoxie()

	public void StartIntro() {
		print ("camera start intro");
		manager.GetComponent<ItemManager> ().StartIntro();
	}
}
