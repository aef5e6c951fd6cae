/*
 * Keeps the level editor's current tool, its numeric value and whether it paints or erases, and
 * mirrors them in an icon and a number display. On-screen buttons, desktop hotkeys and
 * Editor_RaySense's plus and minus controls all go through the same Select_ and Modify_ methods.
 * Editor_RaySense also writes toolMode directly on each press. Time, grill and question-block
 * values are kept separately, so switching tools restores each one's last value into tool_ID.
 */
using UnityEngine;

///<summary>
///Handles current tool selection and modification.
///</summary>
public class Editor_ToolSelect : MonoBehaviour {
	public Editor_Textures tex;

	public enum ToolMode { Erase, Paint };
	public ToolMode toolMode = ToolMode.Paint;
	
	public enum ToolType { Eraser, None, Goal, Path, Gold, Time, Grill, QBlock, Breakhole, RedZone };
	public ToolType tool = ToolType.None;
	
	/// <summary>
	/// The value that goes with the current tool: a time count, 1 or 0 for grill on or off, or a
	/// signed question-block number.
	/// </summary>
	public int tool_ID;
	
	public MeshRenderer iconHolderInner;
	public GameObject iconControls;
	public TextMesh numberDisplay;
	
	public int temp_timeNum = 1;
	public int temp_qNum = 1;
	
	private int ID_time = 2;
	private int ID_grill = 1;
	private int ID_qblock = 5;
	
	/// <summary>
	/// Immediate-mode GUI: each button returns true only during the event in which it is clicked.
	/// </summary>
	void OnGUI () {
		if(GUI.Button(new Rect(0,0,60,40),"Eraser")) {
			Select_Eraser();
		}
		if(GUI.Button(new Rect(Screen.width,0,60,40),"None")) {
			toolMode = ToolMode.Paint;
			tool = ToolType.None;
		}
		
		if(GUI.Button(new Rect(0,40,60,40),"> Goal <")) {
			Select_Goal();
		}
		if(GUI.Button(new Rect(0,80,60,40),"Path -")) {
			Select_Path();
		}
		if(GUI.Button(new Rect(0,120,60,40),"Bonus +")) {
			Select_Bonus();
		}
		
		if(GUI.Button(new Rect(0,180,70,40),"Time "+ID_time)) {
			tool_ID = ID_time;
			Select_Time();
		}
		if(GUI.Button(new Rect(0,220,30,40),"-1")) {
			ID_time--; if(ID_time<1) { ID_time = 1; } 
			tool_ID = ID_time;
		}
		if(GUI.Button(new Rect(0,260,30,40),"-5")) {
			ID_time-=5; if(ID_time<1) { ID_time = 1; } 
			tool_ID = ID_time;
		}
		if(GUI.Button(new Rect(30,220,30,40),"+1")) {
			// Values above 1000 are pulled back to 999, so 1000 itself can be reached: 999 + 1
			// gives 1000, and 1000 + 1 gives 1001, which becomes 999.
			ID_time++; if(ID_time>1000) { ID_time = 999; } 
			tool_ID = ID_time;
		}
		if(GUI.Button(new Rect(30,260,30,40),"+5")) {
			ID_time+=5; if(ID_time>1000) { ID_time = 999; } 
			tool_ID = ID_time;
		}
		if(GUI.Button(new Rect(0,300,60,40),"Time 50")) {
			ID_time = 50; tool_ID = ID_time;
		}
		
		// The grill value is set before selecting, so Select_Grill picks the matching on or off
		// texture.
		if(GUI.Button(new Rect(Screen.width-60,60,60,40),"Grill On")) {
			ID_grill = 1; Select_Grill();
		}
		if(GUI.Button(new Rect(Screen.width-60,100,60,40),"Grill Off")) {
			ID_grill = 0; Select_Grill();
		}
		
		if(GUI.Button(new Rect(Screen.width-70,160,70,40),"QBlock "+ID_qblock)) {
			Select_QBlock();
		}
		if(GUI.Button(new Rect(Screen.width-60,200,30,40),"-")) {
			ID_qblock--;
			tool_ID = ID_qblock;
		}
		if(GUI.Button(new Rect(Screen.width-30,200,30,40),"+")) {
			ID_qblock++;
			tool_ID = ID_qblock;
		}
		
		if(GUI.Button(new Rect(Screen.width-60,260,60,40),"Break")) {
			Select_Breakhole();
		}
		if(GUI.Button(new Rect(Screen.width-60,300,60,40),"Red")) {
			Select_RedZone();
		}
		
		if(GUI.Button(new Rect(Screen.width-100,0,100,40),"[MENU]")) {
			Application.LoadLevel("EditorMenu");
		}
	}
	
	void Start () {
		// Starting on Goal gives the tool and icon a defined state before any input.
		Select_Goal();
	}
	
	void Update () {
		if(Application.platform == RuntimePlatform.WindowsPlayer
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.OSXEditor) {

			// Hotkeys call the same selection methods as the buttons; the number keys run 1 Goal,
			// 2 Path, 3 Bonus, 4 Time, 5 Grill, 6 Red, 7 Break, 8 QBlock.
			if(Input.GetKeyDown(KeyCode.E)) {
				Select_Eraser();
			}
			if(Input.GetKeyDown(KeyCode.Alpha1)) {
				Select_Goal();
			}
			if(Input.GetKeyDown(KeyCode.Alpha3)) {
				Select_Bonus();
			}
			if(Input.GetKeyDown(KeyCode.Alpha2)) {
				Select_Path();
			}
			if(Input.GetKeyDown(KeyCode.Alpha4)) {
				Select_Time();
			}
			if(Input.GetKeyDown(KeyCode.Alpha5)) {
				Select_Grill();
			}
			if(Input.GetKeyDown(KeyCode.Alpha6)) {
				Select_RedZone();
			}
			if(Input.GetKeyDown(KeyCode.Alpha7)) {
				Select_Breakhole();
			}
			if(Input.GetKeyDown(KeyCode.Alpha8)) {
				Select_QBlock();
			}
			if(Input.GetKeyDown(KeyCode.X)) {
				Modify_Increase();
			}
			if(Input.GetKeyDown(KeyCode.Z)) {
				Modify_Decrease();
			}
		}
	}
	
	/// <summary>
	/// Only the current tool's value changes; for other tools tool_ID is left as it is, but the
	/// display is still rewritten. Grill has no range, so increase always means on.
	/// </summary>
	public void Modify_Increase () {
		if(tool == ToolType.Time) {
			Debug.Log("111 increasing - "+ID_time);
			ID_time++;
			if(ID_time>1000) { ID_time = 999; }
			Debug.Log("222 increasing - "+ID_time);
			tool_ID = ID_time;
		}
		if(tool == ToolType.Grill) {
			ID_grill = 1;
			tool_ID = ID_grill;
		}
		if(tool == ToolType.QBlock) {
			ID_qblock++;
			if(ID_qblock>1000) { ID_qblock = 999; }
			tool_ID = ID_qblock;
		}
		
		Debug.Log("increase "+tool_ID+" "+ID_time);
		numberDisplay.text = ""+tool_ID;
		Debug.Log("set to "+numberDisplay.text+" "+tool_ID);
	}
	
	public void Modify_Decrease () {
		if(tool == ToolType.Time) {
			ID_time--;
			if(ID_time<1) { ID_time = 1; }
			tool_ID = ID_time;
		}
		if(tool == ToolType.Grill) {
			ID_grill = 0;
			tool_ID = ID_grill;
		}
		if(tool == ToolType.QBlock) {
			ID_qblock--;
			// The question-block value is signed and clamped symmetrically: below -1000 it becomes
			// -999, just as above 1000 it becomes 999.
			if(ID_qblock<-1000) { ID_qblock = -999; }
			tool_ID = ID_qblock;
		}
		
		numberDisplay.text = ""+tool_ID;
	}
	
	/// <summary>
	/// Every Select_ method resets toolMode to Paint. Erasing with the eraser is a tool choice,
	/// while Erase mode comes only from Editor_RaySense on a right click. Only Time, Grill and
	/// QBlock show the value controls.
	/// </summary>
	private void Select_Eraser () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Eraser;
		iconHolderInner.material.mainTexture = tex.EraserTool;
		iconHolderInner.material.color = Color.white;
		iconControls.active = false;
	}
	
	private void Select_Goal () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Goal;
		iconHolderInner.material.mainTexture = tex.WhitePlatform_Large;
		iconHolderInner.material.color = Color.white;
		iconControls.active = false;
	}
	
	private void Select_Bonus () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Gold;
		iconHolderInner.material.mainTexture = tex.GoldPlatform_Large;
		iconHolderInner.material.color = Color.white;
		iconControls.active = false;
	}
	
	private void Select_Path () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Path;
		iconHolderInner.material.mainTexture = tex.PathPlatform_Large;
		iconHolderInner.material.color = Color.white;
		iconControls.active = false;
	}
	
	private void Select_Time () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Time;
		tool_ID = ID_time;
		Debug.Log("in select time");
		iconHolderInner.material.mainTexture = tex.TimeButton_Large;
		iconHolderInner.material.color = Color.white;
		iconControls.active = true;
		numberDisplay.text = ""+tool_ID;
	}
	
	private void Select_Grill () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Grill;
		tool_ID = ID_grill;
		iconHolderInner.material.color = Color.white;
		// A grill value of 0 shows the off texture; any other value shows on.
		if(tool_ID == 0) {
			iconHolderInner.material.mainTexture = tex.Grill_Off_Large;
		}else {
			iconHolderInner.material.mainTexture = tex.Grill_On_Large;
		}
		iconControls.active = true;
		numberDisplay.text = ""+tool_ID;
	}
	
	private void Select_QBlock () {
		toolMode = ToolMode.Paint;
		tool = ToolType.QBlock;
		tool_ID = ID_qblock;
		iconHolderInner.material.color = Color.white;
		// The sign of the value picks the texture: positive gives Before, zero gives Pass,
		// negative gives After, so -3 shows After.
		if(tool_ID > 0) {
			iconHolderInner.material.mainTexture = tex.QBlock_Before_Large;
		}else if(tool_ID == 0) {
			iconHolderInner.material.mainTexture = tex.QBlock_Pass_Large;
		}else if(tool_ID < 0) {
			iconHolderInner.material.mainTexture = tex.QBlock_After_Large;
		}
		iconControls.active = true;
		numberDisplay.text = ""+tool_ID;
	}
	
	private void Select_Breakhole () {
		toolMode = ToolMode.Paint;
		tool = ToolType.Breakhole;
		iconHolderInner.material.mainTexture = tex.Breakhole_Large;
		iconHolderInner.material.color = Color.black;
		iconControls.active = false;
	}
	
	private void Select_RedZone () {
		toolMode = ToolMode.Paint;
		tool = ToolType.RedZone;
		// Red zones always carry value 1 and hide the value controls.
		tool_ID = 1;
		iconHolderInner.material.color = Color.white;
		iconHolderInner.material.mainTexture = tex.RedZone_On_Large;
		iconControls.active = false;
	}
}
