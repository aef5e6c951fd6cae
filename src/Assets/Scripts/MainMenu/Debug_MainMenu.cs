/*
 * Shows one left-edge button, halfway down, that loads the haptics example scene.
 */
using UnityEngine;

public class Debug_MainMenu : MonoBehaviour {
	void OnGUI () {
		if(GUI.Button(new Rect(new Vector2 (0,Screen.height/2), new Vector2 (Screen.width/10, Screen.height/10)), "Haptics")) {
			Application.LoadLevel("iOSHapticFeedbackExampleScene");
		}
	}
}
