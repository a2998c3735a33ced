using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class LevelStatus : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    /// <summary>
    /// Only sets the paused flag; Time.timeScale is left as it is.
    /// </summary>
    public void StopTime()
    {
        print("Stopping time");
        Constants.control.paused = true;
    }

    public void StartTime()
    {
        print("starting time");
        Constants.control.paused = false;
    }
}
