/*
 * Jitters the object's local position around its starting point with smooth per-axis Perlin noise,
 * starting one frame after Start.
 */
using UnityEngine;
using System.Collections;

public class IntroShake : MonoBehaviour {

	private Vector3 seed;
	private Vector3 init;
	private bool allow;
	public Vector3 speed = new Vector3(0.05f, 0.05f, 0.05f);
	public Vector3 scale = new Vector3(1f,1f,1f);
	
	
	
	void Start(){
		StartCoroutine(Init());
	}
	
	IEnumerator Init(){
		// Waiting one frame means init holds the local position as of the next frame, not the
		// position at Start.
		yield return null;
		
		seed = new Vector3(Random.Range(0f, 1000f), Random.Range(0f, 1000f), Random.Range(0f, 1000f));
		
		init = transform.localPosition;
		
		allow =true;
	}
	
	void Update () {
		if(allow)
		{
			Vector3 displacement;
			displacement=new Vector3();
			// Noise in roughly 0 to 1 is remapped to -1 to 1; a sample of 0.75 gives 0.5 times
			// scale.x.
			displacement.x = (Mathf.PerlinNoise( seed.x + Time.time*speed.x, 0f )*2f-1f) * scale.x;
			displacement.y = (Mathf.PerlinNoise( seed.y + Time.time*speed.y, 0f )*2f-1f) * scale.y;
			displacement.z = (Mathf.PerlinNoise( seed.z + Time.time*speed.z, 0f )*2f-1f) * scale.z;
			
			
			Vector3 off = displacement;
			// Each axis adds a quarter of the other two, so displacements of 0.4 on all axes give
			// 0.6.
			off.x+= displacement.y*0.25f + displacement.z*0.25f;
			off.y+= displacement.x*0.25f + displacement.z*0.25f;
			off.z+= displacement.x*0.25f + displacement.y*0.25f;
			
			transform.localPosition = init + off;
			
		}
	}
}
