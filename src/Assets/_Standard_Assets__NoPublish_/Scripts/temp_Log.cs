/*
 * Logs the screen width, height and width-to-height ratio every frame, between separator lines.
 */
using UnityEngine;

public class temp_Log : MonoBehaviour {

	
	float ratio;
	
	// Update is called once per frame
	void Update () {
		ratio = (float)Screen.width / (float)Screen.height;
		
		Debug.Log("  ------- ");
		Debug.Log("w: "+Screen.width);
		Debug.Log("h: "+Screen.height);
		Debug.Log("ratio: "+ratio);		
		Debug.Log("  ------- ");
	}
}
