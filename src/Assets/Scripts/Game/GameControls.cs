/*
 * Holds tuning values that other components read, such as tile spacing, speeds, colours and
 * animation curves; CameraMotor, for one, takes tileSpacing and camSpeed from here.
 */
using UnityEngine;

public class GameControls : MonoBehaviour {
	
	public int tileSpacing;

	public float playerSpeed;
	public float playerDeathSpeed;
	public float playerRewindSpeed;
	public float camSpeed;
	
	public float trailCreateSpeed;
	public float anim_CreateBlockSpeed;
	public float winPlaySpeed;
	
	public float anim_ChangeGrillSpeed;
	public float anim_ChangeGrillCoverSpeed;
	public float anim_ScaleRedSpeed;
	public float anim_ChangeQBlockSpeed;
	
	public int ghostStep;
	
	public Color ghostCol;
	public Color goldCol;
	public Color timeCol;
	public Color grillCol;
	
	public AnimationCurve anim_CreateBlock;
	
	public AnimationCurve anim_ReturnBlock;
	
	public AnimationCurve anim_ChangeGrill;
	public AnimationCurve anim_ChangeGrillCover;
	public AnimationCurve anim_ChangeQNum;
	
	void Awake () {
		// Awake overwrites some inspector speeds for the Robotic, FPS and Funky theme packs.
		// Robotic sets the player, camera and trail speeds to 0.02, and any other theme keeps the
		// inspector values.
		if (PlayerPrefs.GetString("Mod_ThemePack") == "Robotic"){
			playerSpeed = 0.02f;
			camSpeed = 0.02f;
			trailCreateSpeed = 0.02f;
			anim_CreateBlockSpeed = 0.1f;
		}
		if (PlayerPrefs.GetString("Mod_ThemePack") == "FPS"){
			playerSpeed = 0.1f;
			camSpeed = 0.02f;
		}
		if (PlayerPrefs.GetString("Mod_ThemePack") == "Funky"){
			camSpeed = 1f;
		}
	}
}
