/*
 * Forwards a click to the ItemManager on the object tagged Manager, found at Start.
 */
using UnityEngine;

public class GemGameButton : MonoBehaviour {

	public ItemManager manager;

	// Use this for initialization
	void Start () {
		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> ();
	}
	public void ShowAd()
	{
		manager.showAd ();
	}
}
