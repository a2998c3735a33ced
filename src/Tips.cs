using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {

	public string[] tips;
	public Text tipsText;
	// Use this for initialization
	void Start () {
		
	}
	
	public void SetTip()
	{
		// The integer Range excludes the maximum, so the index stays inside tips.
		int tipNumber = Random.Range (0, tips.Length);
		tipsText.text = tips[tipNumber];
	}//End of SetTip
}
