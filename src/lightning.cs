/*
 * Calls intense lightning at random intervals, timing them with frame deltas and holding strikes
 * while the game is over or paused.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class lightning : MonoBehaviour {

	public ThunderAndLightningScript TandL;
	public float nextFlash;
	public float ambientNormal;
	public float lightningTime;
	public float flashTime;
	public bool isFlashing;
	public AudioClip thunderClip;
	private AudioSource thunder;

	public float lightningTimeMin = 4f;
	public float lightningTimeMax = 10f;
	public float ambientFlash = 8f;
	public float flashLength = .2f;
	public Light[] whichLight;
	public GameObject streakHolder;
	public ParticleSystem streak;
	private float streakX;
	
	void Start ()
	{
		thunder = GetComponent<AudioSource> ();
		SetFlash ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		lightningTime += Time.deltaTime;
		// Time counted while paused or game over is kept, so an overdue strike fires on the first
		// frame both flags are false.
		if (lightningTime >= nextFlash && Constants.control.gameOver == false && Constants.control.paused == false)
		{
			TandL.CallIntenseLightning ();
			SetFlash ();
			lightningTime = 0f;
		}
	}

	private void PlayThunder()
	{
		thunder.PlayOneShot (thunderClip);
	}

	private void SetFlash()
	{
		// Picks the next gap; defaults give 4 to 10 seconds.
		nextFlash = Random.Range (lightningTimeMin, lightningTimeMax);
	}
}
