/*
 * Glides a pivot transform across a tile grid toward a target tile and switches the camera's image
 * effects by platform, theme pack and rewind state. Init must run first: it copies tile spacing
 * and camera speed from the Timelord's controls and sets the loaded flag that Update checks. Move
 * starts an eased glide from the pivot's current spot, while MoveState jumps there at once. Both
 * turn tile coordinates into world units by multiplying by tileSpacing, and both keep the pivot at
 * height 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class CameraMotor : MonoBehaviour {
	public bool noFX = false;
	public Timelord lord;
	public Transform pivotPoint;
	public Transform targetPoint;
	
	private Vector3 startPos;
	private Vector3 targetPos;
	private Vector3 changePos;
	
	private bool loaded;
	private bool found = false;
	private float time;
	private float tileSpacing;
	private float camSpeed;

	public ColorCorrectionCurves effect_cc;
	public MotionBlur effect_mb;
	public ContrastEnhance effect_ce;
	public EdgeDetection effect_ed;
	public Bloom effect_b;
	public MorePPEffects.Lens effect_l;
	
	/// <summary>
	/// Bloom stays on only in Windows and macOS players and editors; other platforms, or noFX, turn
	/// both bloom and lens off. The 3DWorld theme pack uses a perspective camera, and any other
	/// value an orthographic one.
	/// </summary>
	public void Init(){
		tileSpacing = lord.controls.tileSpacing;
		camSpeed = lord.controls.camSpeed;
		loaded = true;
		
		if (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.OSXEditor)
				effect_b.enabled = true;
		else{
			effect_l.enabled = false;
			effect_b.enabled = false;
		}
		
		if (noFX){
			effect_l.enabled = false;
			effect_b.enabled = false;
		}
		
		if (PlayerPrefs.GetString("Mod_ThemePack") == "3DWorld")
			GetComponent<Camera>().orthographic = false;
		else
			GetComponent<Camera>().orthographic = true;
	}
	
	private void Update () {
		if (loaded){
			
			if (!found){
				// time grows by deltaTime/camSpeed, so the glide takes about camSpeed seconds;
				// Lerp clamps time above 1, so the pivot then rests on the target.
				time += Time.deltaTime / camSpeed;
				changePos = Vector3.Lerp(startPos, targetPos, time);
				
				targetPoint.position = targetPos;
				pivotPoint.transform.position = new Vector3(changePos.x, 10, changePos.z);
				
				if (time == camSpeed){
					pivotPoint.transform.position = new Vector3(targetPos.x, 10, targetPos.z);
					found = true;
				}
			}
			
			// While rewinding, a coroutine starts every frame and turns the effects on after 0.2 s
			// if the game is still rewinding; in any other state, desktop builds switch them off
			// every frame.
			if (lord.gameState == Timelord.GameState.Rewinding){
				StartCoroutine(RewindChange());
			} else {
				if (Application.platform == RuntimePlatform.WindowsPlayer ||
					Application.platform == RuntimePlatform.WindowsEditor ||
					Application.platform == RuntimePlatform.OSXPlayer ||
					Application.platform == RuntimePlatform.OSXEditor){
					effect_cc.enabled = false;
					effect_mb.enabled = false;
					effect_ce.enabled = false;
					effect_ed.enabled = false;
				}
			}
		}
	}
	
	private IEnumerator RewindChange (){
		yield return new WaitForSeconds(0.2f);
		
		if (lord.gameState == Timelord.GameState.Rewinding){
			if (Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.OSXEditor){
				effect_cc.enabled = true;
				effect_mb.enabled = true;
				effect_ed.enabled = true;
			}
		}
	}
	
	public void Move(Vector2 coords){
		found = false;
		time = 0;

		startPos = pivotPoint.transform.position;
		// Example: coords (3, 2) with tileSpacing 2 give a target of (6, 0, 4), and the pivot
		// glides toward (6, 10, 4).
		targetPos = new Vector3(coords.x * tileSpacing, 0, coords.y * tileSpacing);
	}
	
	public void MoveState(Vector2 coords){
		targetPos = new Vector3(coords.x * tileSpacing, 0, coords.y * tileSpacing);
		
		pivotPoint.transform.position = new Vector3(targetPos.x, 10, targetPos.z);
	}
}
