using UnityEngine;

public class ResumeButton : MonoBehaviour {

	private ItemManager manager;

	// Use this for initialization
	void Start () {
		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager>();
	}//end of Start

	// Update is called once per frame
	void Update () {
	}

	public void ResumeGame()
	{
		// Unpausing is handed to ItemManager rather than setting the flag here.
		manager.UnPauseGame ();
	}//end of ResumeGame
}
