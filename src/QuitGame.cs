using UnityEngine;

public class QuitGame : MonoBehaviour {

	private ItemManager manager;

    // Use this for initialization
    void Start ()
    {
		// Looked up once at Start; the tagged Manager must already exist.
		manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager>();
	}

	// Update is called once per frame
	void Update ()
	{
	}

    public void LoadMenu()
    {
        manager.LoadMenu();
    }//End of LoadMenu()
}
