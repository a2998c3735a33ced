/*
 * Sets up one level's button on the level menu. In Start it reads the level's three star flags
 * from the shared stars array, updates the star images and labels the button with its level
 * number. A click stores the level as current and asks the manager to navigate.
 */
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
		// Each level keeps three entries in stars, from (levelNumber - 1) * 3.
		star1On = Constants.control.stars[(levelNumber - 1) * 3];
		// For example, level 2 reads indices 3, 4 and 5.
		star2On = Constants.control.stars[(levelNumber - 1) * 3 + 1];
		star3On = Constants.control.stars[(levelNumber - 1) * 3 + 2];
		UpdateStars ();
		levelText.text = levelNumber.ToString ();
		lmm = GameObject.FindGameObjectWithTag ("Manager").GetComponent<LevelMainMenu> ();
	}
	
	void OnMouseDownAsButton(){
		Constants.control.currentLevel = levelNumber;
		print (Constants.control.currentLevel);
		lmm.NavButtonClicked("CurrentLevel");
	}

	/// <summary>
	/// Each star image needs a CanvasGroup; earned stars get full alpha and unearned ones 0.5.
	/// </summary>
	public void UpdateStars(){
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
