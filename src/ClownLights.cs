/*
 * Loops the renderer's main and emission textures through an array on a timer.
 */
using UnityEngine;

public class ClownLights : MonoBehaviour {
	
	
	public Texture[] textures;
	public float displayTime = .5f;
	private int which = 0;
	private Renderer rend;

	void Start () 
	{
		
		InvokeRepeating ("ChangeTexture", 0.0f, displayTime);
		rend = gameObject.GetComponent<Renderer>();
	}
	
	private void ChangeTexture()
	{
		// Advances before use: with three textures the order is 1, 2, 0, 1.
		which++;
		if (which > textures.Length - 1)
		{
			which = 0;
		}
		rend.material.SetTexture("_MainTex", textures[which]);
		rend.material.SetTexture("_EmissionMap", textures[which]);
	}//end of change textures
}
