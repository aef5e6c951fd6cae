using UnityEngine;

///<summary>
///Repositions the left and right edge objects when the screen size changes.
///</summary>
public class Editor_RotateCalc : MonoBehaviour {
	
	private Vector2 rot;
	private  Vector2 changeScreen;
	private Vector3 rightPos, leftPos;
	public Transform rightTransf, leftTransf;
	
	/// <summary>
	/// Detects whether if screen size was changed and recalculates. (Called every frame)
	/// </summary>
	void Update () {
		changeScreen.x = Screen.width; changeScreen.y = Screen.height;
		// rot starts at zero, so the first frame with a nonzero screen size always recalculates.
		if(rot != changeScreen) {
			rot = changeScreen;
			RecalcScreen();
		}
	}
	
	/// <summary>
	/// Recalculate the edge positions from the screen's aspect ratio.
	/// </summary>
	void RecalcScreen () {
		rightPos = rightTransf.localPosition;
		leftPos = leftTransf.localPosition;
		// Half-width follows the aspect ratio; a 1920x1080 screen gives 1920 / 1080 * 50.22 ≈
		// 89.28, and the left edge mirrors it.
		rightPos.x = changeScreen.x / changeScreen.y * 50.22f;
		leftPos.x = -rightPos.x;
		rightTransf.localPosition = rightPos;
		leftTransf.localPosition = leftPos;
	}
}
