/*
 * StartRun tints the segment red in redMode, then Grow scales its z from zero to the prefab's
 * length over the Timelord's trailCreateSpeed seconds.
 */
using UnityEngine;
using System.Collections;

public class TrailInit : MonoBehaviour {
	
	public Timelord lord;
	public bool redMode;
	
	public void StartRun () {
		if(redMode) {
			GetComponent<MeshRenderer>().material.color = Color.red;
		}
		StartCoroutine(Grow());
	}
	
	IEnumerator Grow () { //The segment grows from its tile to the next
		Vector3 fullScale = transform.localScale;
		float elapsedTime = 0;
		float speed = lord.controls.trailCreateSpeed;
		
		while(elapsedTime < speed) {
			// Halfway through the grow time, for example 0.25 s of 0.5 s, a z scale of 10 shows as
			// 5; the scale is set to full once the loop ends.
			transform.localScale = new Vector3(fullScale.x, fullScale.y, fullScale.z * elapsedTime / speed);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		transform.localScale = fullScale;
	}
}
