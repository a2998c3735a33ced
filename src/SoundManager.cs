/*
 * Backs the sound and music toggles. Start sets the toggle from the saved Constants.control flags,
 * and each press handler stores the new state, sets the mixer volumes and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{

    public AudioMixer masterMixer;

    public Toggle tog;
    public bool soundOn = true;
    public bool musicOn = true;
    float soundNormal = -10f;
    float musicNormal = -12f;

    // Use this for initialization
    void Start()
    {
        tog = gameObject.GetComponent<Toggle>();
        soundOn = Constants.control.soundOn;
        musicOn = Constants.control.musicOn;

        // One component serves both buttons, and the object's name decides which saved flag it
        // shows.
        if (gameObject.name == "SoundButton")
        {
            tog.isOn = soundOn;
        }
        else if (gameObject.name == "MusicButton")
        {
            tog.isOn = musicOn;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SoundButtonPressed()
    {
        Constants.control.soundOn = tog.isOn;

        if (tog.isOn)
        {
            masterMixer.SetFloat("sfxVol", soundNormal);
            masterMixer.SetFloat("bigsoundsVol", 0f);
        }
        else
        {
            // -80 dB is the AudioMixer's floor, so both sound groups go silent.
            masterMixer.SetFloat("sfxVol", -80f);
            masterMixer.SetFloat("bigsoundsVol", -80f);
        }

        Constants.control.Save();
    }


    public void MusicButtonPressed()
    {
        Constants.control.musicOn = tog.isOn;

        if (tog.isOn)
        {
            masterMixer.SetFloat("musicVol", musicNormal);
        }
        else
        {
            masterMixer.SetFloat("musicVol", -80f);
        }

        Constants.control.Save();
    }
}
