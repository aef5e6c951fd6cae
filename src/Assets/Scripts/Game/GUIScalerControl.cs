/*
 * Keeps the edge GUI pieces matched to the screen's aspect ratio. Update compares the current
 * screen size with the last one it stored and recalculates only when they differ; the stored size
 * starts at zero, so the first frame always recalculates.
 */
using UnityEngine;

public class GUIScalerControl : MonoBehaviour {
	
	private Vector2 rot;
	private Vector2 changeScreen;
	
	public Transform BottomProgress;
	public Transform Icon_Left;
	public Transform Icon_Right;
	public Transform Blocker_Left;
	public Transform Blocker_Right;

	private float scaleChange = 60.1f;
	
	void Update () {
		changeScreen.x = Screen.width;
		changeScreen.y = Screen.height;
		
		if (rot != changeScreen){
			rot = changeScreen;
			RecalcScreen();
		}
	}
	
	private void RecalcScreen () {
		float screenWidth = changeScreen.x;
		float screenHeight = changeScreen.y;
		
		float aspect = screenWidth / screenHeight;
		
		// Example at 1920×1080: the aspect is 1.778, the progress bar's x scale becomes
		// 1.778/0.56114 ≈ 3.17, and the icons and blockers sit at x ±106.8.
		BottomProgress.localScale = new Vector3(aspect / .56114f, BottomProgress.localScale.y, BottomProgress.localScale.z);
		Icon_Left.localPosition = new Vector3(-aspect * scaleChange, Icon_Left.localPosition.y, Icon_Left.localPosition.z);
		Icon_Right.localPosition = new Vector3(aspect * scaleChange, Icon_Right.localPosition.y, Icon_Right.localPosition.z);
		
		Blocker_Left.localPosition = new Vector3(-aspect * scaleChange, Blocker_Left.localPosition.y, Blocker_Left.localPosition.z);
		Blocker_Right.localPosition = new Vector3(aspect * scaleChange, Blocker_Right.localPosition.y, Blocker_Right.localPosition.z);
	}
}
