using UnityEngine;

/// <summary>
/// A level's data prefab: its star thresholds and whether it has a voxie. In a level it gives the
/// ItemManager the star descriptions and lights each star as the score reaches its threshold; on the
/// main menu it writes the goals onto the CurrentLevel screen.
/// </summary>
class Goals : MonoBehaviour {

	public bool isMainMenu;
	public LevelInfo levelInfo;
	public CurrentLevelScreen currentLevelScreen;

	ItemManager manager;

	// The voxie flag is the one kept with the level's star thresholds.
	public bool voxie {
		get { return levelInfo.hasVoxie; }
	}

	// isMainMenu is set by the menu right after Instantiate, so it is read here and not in Awake.
	void Start () {
		if (!isMainMenu) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> ();
			manager.star1Description = GoalText (levelInfo.Star1Score);
			manager.star2Description = GoalText (levelInfo.Star2Score);
			manager.star3Description = GoalText (levelInfo.Star3Score);
		}
	}

	void Update () {
		// Stars are only ever turned on here, so a star already earned stays lit.
		if (manager != null) {
			if (manager.score >= levelInfo.Star1Score) {
				manager.star1 = true;
			}
			if (manager.score >= levelInfo.Star2Score) {
				manager.star2 = true;
			}
			if (manager.score >= levelInfo.Star3Score) {
				manager.star3 = true;
			}
		}
	}

	string GoalText (int score) {
		return "Score " + score.ToString ("n0") + " points";
	}

	public void SetUpCurrentLevelScreenValues () {
		currentLevelScreen.goal1Text.text = GoalText (levelInfo.Star1Score);
		currentLevelScreen.goal2Text.text = GoalText (levelInfo.Star2Score);
		currentLevelScreen.goal3Text.text = GoalText (levelInfo.Star3Score);
	}
}
