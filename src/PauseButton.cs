using UnityEngine;

public class PauseButton : MonoBehaviour
{
    private ItemManager manager;

    // Use this for initialization
    void Start ()
    {
        // Requires an object tagged Manager with ItemManager; clicking before Start would throw.
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PauseGame()
    {
        print("pause button clicked");
        manager.PauseGame();
    }//End of PauseGame()
}
