using UnityEngine;

public class TryAgainButton : MonoBehaviour {

    private ItemManager manager;

	// Use this for initialization
	void Start () {
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
	public void TryAgain()
    {
        // Reloading is left to ItemManager; manager is set in Start.
        manager.ReloadLevel();
    }//End of TryAgain()
}
