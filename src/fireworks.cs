using UnityEngine;

public class fireworks : MonoBehaviour {

	private AudioSource audioSource;
	ParticleSystem particles;
	private int particleCount = 0;
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		particles = GetComponent<ParticleSystem>();
        Destroy(gameObject, 10);
	}
	
	// Update is called once per frame
	void Update () {
		int count = particles.particleCount;
		// More live particles than last frame means a new burst, so the sound plays.
		if(count > particleCount)
		{
			audioSource.Play();
		}
            
		particleCount = count;
	}
}
