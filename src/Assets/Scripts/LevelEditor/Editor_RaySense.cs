/*
 * Turns mouse and keys on desktop, or touches on iOS and Android, into level editor actions. A
 * press starts a ray session in Paint or Erase mode. While the session lasts, each frame a ray
 * from the main camera through the pointer finds the collider under it, and that object's name
 * picks the action: painting through the mapper, dragging the camera, starting a test, opening or
 * closing help, or stepping the tool value. The first named object hit stays the target until
 * release.
 */
using UnityEngine;

public class Editor_RaySense : MonoBehaviour {
	public Editor_ToolSelect toolControls;
	public Editor_CameraMotor cameraMotor;
	public Editor_Mapper mapper;
	public Editor_Helper help;
	
	private Ray ray;
	private RaycastHit hit;
	private GameObject hitObj;
	
	/// <summary>
	/// rayState is true from press to release; rayMoving only records whether this frame's raycast
	/// hit anything.
	/// </summary>
	private bool rayState,rayMoving;
	
	private string selectName,lastObj;
	
	private enum RayMode { Paint, Erase };
	private RayMode rayMode;
	/// <summary>
	/// While true, the hit object can still change; it goes false once a named object claims the
	/// press and returns to true on release.
	/// </summary>
	private bool selectOther = true;
	private Vector3 touchPos;
	
	void Update () {
		if(Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.OSXEditor) {
		
			if(Input.GetMouseButtonDown(0)) {
				selectName = "";
				rayMode = RayMode.Paint;
				rayState = true;
			}
			if(Input.GetMouseButtonUp(0)) {
				selectOther = true;
				rayState = false;
			}
			if(Input.GetMouseButtonDown(1)) {
				selectName = "";
				rayMode = RayMode.Erase;
				rayState = true;
			}
			if(Input.GetMouseButtonUp(1)) {
				selectOther = true;
				rayState = false;
			}
			
			// Held direction keys nudge the camera every frame; releasing any one of them stops
			// it.
			if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
				cameraMotor.InputKey(0,1); }
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
				cameraMotor.InputKey(-1,0); }
			if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
				cameraMotor.InputKey(0,-1); }
			if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
				cameraMotor.InputKey(1,0); }
			if(Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.S)
			  || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)) {
				cameraMotor.Stop();
			}
			
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			// Touches only ever start Paint mode; with several touches, the last one in the list
			// sets touchPos.
			foreach(Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began) {
					touchPos = touch.position;
				
					selectName = "";
					rayMode = RayMode.Paint;
					rayState = true;			
				}
				if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					touchPos = touch.position;
				}
				else if (touch.phase == TouchPhase.Ended) {
					selectOther = true;
					rayState = false;
				}
			}
		}
	
		if(rayState) {
			
			if(Application.platform == RuntimePlatform.WindowsPlayer
			  || Application.platform == RuntimePlatform.WindowsEditor
			  || Application.platform == RuntimePlatform.OSXPlayer
			  || Application.platform == RuntimePlatform.OSXEditor) {
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			
			if(Application.platform == RuntimePlatform.IPhonePlayer
			  || Application.platform == RuntimePlatform.Android) {
				ray = Camera.main.ScreenPointToRay(touchPos);
			}
			
			rayMoving = Physics.Raycast(ray, out hit);
			
			if(rayMoving) {
				// hitObj is only refreshed before a target is latched, so after that the name
				// checks below keep using the first object even while the ray is over something
				// else.
				if(selectOther) {
					hitObj = hit.transform.gameObject;
				}
				
				if((hitObj.name == "<Backboard>" && selectOther)||(selectName == "<Backboard>")) {
					selectOther = false;
					selectName = hitObj.name;
					
					if(rayMode == RayMode.Erase) {
						toolControls.toolMode = Editor_ToolSelect.ToolMode.Erase;
					}
					if(rayMode == RayMode.Paint) {
						toolControls.toolMode = Editor_ToolSelect.ToolMode.Paint;
					}
					
					// The ray origin is scaled down by 5 before reaching the mapper, so an origin
					// x of 12.5 paints at 2.5.
					mapper.Paint(ray.origin.x/5, ray.origin.z/5);
					lastObj = hitObj.name;
				}			
				
				if((hitObj.name == "<Scroller>" && selectOther)||(selectName == "<Scroller>")) {
					selectOther = false;
					selectName = hitObj.name;
					
					cameraMotor.Input(ray.origin.x, ray.origin.z);
					lastObj = hitObj.name;
				}
				
				if((hitObj.name == "<Test>" && selectOther)||(selectName == "<Test>")) {
					selectOther = false;
					selectName = hitObj.name;
					
					mapper.TestScene();
					lastObj = hitObj.name;
				}
				
				if((hitObj.name == "<Help>" && selectOther)||(selectName == "<Help>")) {
					selectOther = false;
					selectName = hitObj.name;
					
					help.Activate();
					lastObj = hitObj.name;
				}
				if((hitObj.name == "<HelpOverlay>" && selectOther)||(selectName == "<HelpOverlay>")) {
					selectOther = false;
					selectName = hitObj.name;
					
					help.Deactivate();
					lastObj = hitObj.name;
				}
				
				// Unlike the branches above, these test only selectOther, so each press steps the
				// value once rather than on every frame it is held.
				if((hitObj.name == "<Control_Plus>" && selectOther)||
				   (hitObj.name == "<Control_Minus>" && selectOther)) {
					selectOther = false;
					selectName = hitObj.name;
					
					if(selectName == "<Control_Plus>") {
						toolControls.Modify_Increase();
					}
					if(selectName == "<Control_Minus>") {
						toolControls.Modify_Decrease();
					}
				}
				
			}
		}
		
		else if(lastObj == "<Scroller>"){
			// Clearing lastObj makes the camera stop fire once after a scroll drag ends, not on
			// every idle frame.
			lastObj = null;
			cameraMotor.Stop();
		}
	}
}
