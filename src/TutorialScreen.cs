using UnityEngine;

/// <summary>
/// Shows the tutorial's arrow on a first play of a level.
/// </summary>
public class TutorialScreen : MonoBehaviour {

	public GameObject arrow;

	public void StartTutorial () {
		arrow.SetActive (true);
	}
}
