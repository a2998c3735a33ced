using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The CurrentLevel screen of the main menu: level number, stars, high score, goals, voxie flag and
/// the bear button.
/// </summary>
public class CurrentLevelScreen : MonoBehaviour {

	public GameObject bearButtonHolder;
	public Text levelNumber;
	public Text highScore;
	public Text goal1Text;
	public Text goal2Text;
	public Text goal3Text;
	public bool star1On;
	public bool star2On;
	public bool star3On;
	public Image star1;
	public Image star2;
	public Image star3;
	public bool hasVoxie;
	public GameObject voxieFlag;

	public void UpdateCurrentPage () {
		// Unearned stars stay visible at half opacity, as on the level buttons.
		ShowStar (star1, star1On);
		ShowStar (star2, star2On);
		ShowStar (star3, star3On);
		voxieFlag.SetActive (hasVoxie);
	}

	void ShowStar (Image star, bool on) {
		if (on) {
			star.GetComponent<CanvasGroup> ().alpha = 1f;
		} else {
			star.GetComponent<CanvasGroup> ().alpha = 0.5f;
		}
	}
}
