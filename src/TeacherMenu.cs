/*
 * Shows or hides a hint panel by setting its CanvasGroup alpha every frame from show, and swaps
 * the hint text for the menu screen named to ChangeText.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The teacher's hint for each menu screen, shown only while show is true.
/// </summary>
public class TeacherMenu : MonoBehaviour {

	public bool show = true;
	public Text teacherText;
	CanvasGroup group;

	void Start () {
		// Update uses this group every frame, so the GameObject needs a CanvasGroup; the menu
		// builder adds one.
		group = GetComponent<CanvasGroup> ();
	}

	void Update () {
		if (show) {
			group.alpha = 1f;
		} else {
			group.alpha = 0f;
		}
	}

	public void ChangeText (string destination) {
		// A destination that is not listed leaves the current text unchanged.
		switch (destination) {
		case "Levels":
			teacherText.text = "Pick a level to see its goals!";
			break;
		case "CurrentLevel":
			teacherText.text = "Reach the scores to earn all three stars!";
			break;
		case "Shop":
			teacherText.text = "Spend your coins and gems on upgrades!";
			break;
		case "Play":
			teacherText.text = "Good luck!";
			break;
		case "Worlds":
		case "":
			teacherText.text = "Swipe to choose a world!";
			break;
		}
	}
}
