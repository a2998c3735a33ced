using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {
	public int levelNumber;
	public Text levelText;
	public bool star1On;
	public bool star2On;
	public bool star3On;

	public Image star1;
	public Image star2;
	public Image star3;
	private LevelMainMenu lmm;

	// Use this for initialization
	void Start () {
		// Every level button reads the same first three entries, not entries chosen by
		// levelNumber.
		star1On = Constants.control.stars[0];
		star2On = Constants.control.stars[1];
		star3On = Constants.control.stars[2];
		UpdateStars ();
		levelText.text = levelNumber.ToString ();
		// Assumes an object tagged Manager with LevelMainMenu exists; otherwise tapping fails.
		lmm = GameObject.FindGameObjectWithTag ("Manager").GetComponent<LevelMainMenu> ();
	}
	
	void OnMouseDownAsButton(){
		Constants.control.currentLevel = levelNumber;
		print (Constants.control.currentLevel);
		lmm.NavButtonClicked("CurrentLevel");
	}

	public void UpdateStars(){
		// Unearned stars stay visible at half opacity; each star Image needs a CanvasGroup.
		if(star1On){
			star1.GetComponent<CanvasGroup> ().alpha = 1f;
		} else {
			star1.GetComponent<CanvasGroup> ().alpha = 0.5f;
		}
		if(star2On){
			star2.GetComponent<CanvasGroup> ().alpha = 1f;
		} else {
			star2.GetComponent<CanvasGroup> ().alpha = 0.5f;
		}
		if(star3On){
			star3.GetComponent<CanvasGroup> ().alpha = 1f;
		} else {
			star3.GetComponent<CanvasGroup> ().alpha = 0.5f;
		}
	}
}
