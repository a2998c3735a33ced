/*
 * Next-level UI button: caches the tagged ItemManager in Awake, so it is ready before any Start,
 * and forwards clicks to it.
 */
using UnityEngine.UI;
using UnityEngine;

public class NextLevelButton : MonoBehaviour {

    public ItemManager manager;
    public Image buttonImage;
    public Button button;

    // Use this for initialization
    void Awake () {
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();
        buttonImage = gameObject.GetComponent<Image>();
        button = gameObject.GetComponent<Button>();
    }

    void Start ()
    {
    }

    public void DisableButton()
    {
        print("enabling next level button");
        // Hides the button and blocks its clicks; needs a CanvasGroup on this object.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = false;

    }
    // Update is called once per frame
    void Update ()
    {
	}

    public void NextLevel()
    {
        manager.LoadNextLevel();
    }//End of NextLevel()
}
