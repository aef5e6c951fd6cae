/*
 * Turns clicks, taps, keys and gamepad buttons into the level's restart, exit, next-level and
 * pause actions. While a press is held, Update raycasts from the main camera and reacts only to
 * objects tagged GUIIcons. It picks the action from the hit collider's name and, for the two
 * buttons, from the icon modes the MSGMotor currently shows. ExitGame, NextLevel and RestartGame
 * each fade out both ambient controllers and spawn a Loader_Motor under camLoad, which plays a
 * curve and loads the chosen scene. SetPause and TogglePauseGame move the Timelord's state to
 * Paused and back.
 */
using UnityEngine;
using System.Collections;

public class GUIRaySense : MonoBehaviour {
	
	public Timelord lord;
	public SoundGen sounder;
	public RandomMod randomMod;
	
	private Timelord.GameState lastState;
	public MSGMotor msg;
	
	private bool pauseState;
	private bool rayState;
	/// <summary>
	/// restartAllow, exitAllow and nextAllow are only ever set false in this class, so each of
	/// those actions can start at most once per instance; rayAllow, by contrast, is reset on every
	/// new press.
	/// </summary>
	private bool restartAllow = true;
	private bool exitAllow = true;
	private bool nextAllow = true;
	private bool rayAllow = true;
	
	private bool rayMoving;
	
	private Ray ray;
	private RaycastHit hit;
	public GameObject exit_door1;

	public GameObject exit_door2;
	public Transform camLoad;
	public GameObject Loader;
	
	public AnimationCurve curveNext;
	public AnimationCurve curveExit;
	public AnimationCurve curveRestart;
	
	public float speedNext;
	public float speedExit;
	public float speedRestart;
	
	public Color greenCol;
	public Color goldCol;
	
	public ParticleSystem particles_Base1;
	public ParticleSystem particles_Base2;
	
	private GameObject hitObj;
	private bool gotNextLevel;
	private bool soundOn;
	
	private Vector3 touchPos;
	
	void Start () {
		// Sound, and with it the on-screen button haptics, stays on unless the Sound_Off
		// preference is exactly 1.
		soundOn = !(PlayerPrefs.GetInt("Sound_Off") == 1);
	}
	
	void Update () {
		if (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.OSXEditor)
		{
			// On desktop, a mouse press arms the ray and allows one button action, and the release
			// stops raycasting.
			if (Input.GetMouseButtonDown(0)){
				rayState = true;
				rayAllow = true;
			}
			if (Input.GetMouseButtonUp(0)){
				rayState = false;
			}
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android)
		{
			foreach (Touch toc in Input.touches)
			{
				if (toc.phase == TouchPhase.Began) {
					// The touch position is stored only when a touch begins, so the ray keeps
					// aiming at the first touch point while the finger moves; the mouse path
					// instead follows the cursor every frame.
					touchPos = toc.position;
					rayState = true;
					rayAllow = true;
				}
				else if (toc.phase == TouchPhase.Ended) {
					rayState = false;
				}
			}
		}
								
		if (rayState){
			
			if (Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android)
			{
				ray = Camera.main.ScreenPointToRay(touchPos);
			}
			
			// If the ray hits nothing, or hits an object not tagged GUIIcons, rayAllow stays true,
			// so sliding onto a button while still pressing triggers it; after one action the rest
			// of the press is ignored.
			rayMoving = Physics.Raycast(ray, out hit);
			
			if (rayMoving){
				
				hitObj = hit.transform.gameObject;

				if (hitObj.tag == "GUIIcons"){
					
					// A restart from the death collider needs both a fresh press and the one-shot
					// restart guard.
					if (hitObj.name == "<DeathCollide>" && rayAllow && restartAllow){
						if (soundOn){
							sounder.Play(SoundGen.SoundMode.GUIMenu_Close, 1);
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
						}
						restartAllow = false;
						rayAllow = false;
						RestartGame();
					}
					
					if (hitObj.name == "<PauseCollide>" && rayAllow){
						if (soundOn){
							sounder.Play(SoundGen.SoundMode.GUIMenu_Open);
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
						}
						rayAllow = false;
						TogglePauseGame();
					}
					
					if (hitObj.name == "<ButtonCollide1>" && rayAllow)
					{
						// rayAllow is cleared before the modes are checked, so this press is used
						// up even when the current icon mode matches no action.
						rayAllow = false;
						
						// Button 1 exits or restarts, depending on msg.iconModes[0].
						if (msg.iconModes[0] == MSGMotor.IconModes.Exit && exitAllow){//-- EXIT
						
							if (soundOn){
								sounder.Play(SoundGen.SoundMode.GUIMenu_Close, 1);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
							}
							
							exitAllow = false;
							particles_Base1.Emit(60);
							ExitGame();
						}
						
						if (msg.iconModes[0] == MSGMotor.IconModes.Restart && restartAllow){//-- RESTART
						
							if (soundOn){
								sounder.Play(SoundGen.SoundMode.GUIMenu_Close, 1);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
							}
							
							restartAllow = false;
							particles_Base1.Emit(60);
							RestartGame();
						}
					}
					if (hitObj.name == "<ButtonCollide2>" && rayAllow)
					{
						rayAllow = false;
						
						// Resume has no one-shot guard, so it can run on every press, and it
						// toggles pause through the same path as the pause icon.
						if (msg.iconModes[1] == MSGMotor.IconModes.Resume){//-- RESUME
						
							if (soundOn){
								sounder.Play(SoundGen.SoundMode.GUIMenu_Close, 1);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
							}
							
							TogglePauseGame();
							particles_Base2.Emit(10);
						}
						
						if (msg.iconModes[1] == MSGMotor.IconModes.Next && nextAllow){//-- NEXT
						
							if (soundOn){
								sounder.Play(SoundGen.SoundMode.GUIMenu_Close, 1);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}
							
							nextAllow = false;
							// The Next button is enlarged by half before the transition plays.
							hitObj.transform.localScale *= 1.5f;
							particles_Base2.Emit(60);
							NextLevel();
						}
						
						if (msg.iconModes[1] == MSGMotor.IconModes.Restart && restartAllow){//-- RESTART
						
							if (soundOn){
								sounder.Play(SoundGen.SoundMode.GUIMenu_Close, 1);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
							}

							restartAllow = false;
							particles_Base2.Emit(60);
							RestartGame();
						}
					}
					
				}
			}
		}
		
		// && binds tighter than ||, so each clause stands alone. R, RB, Y and LB restart in any
		// state, while A, Space or a fully pressed trigger (axis exactly 1) restart only in the
		// Death state.
		if (Input.GetKeyDown(KeyCode.R) && restartAllow || Input.GetButtonDown("RB_1") && restartAllow
			|| Input.GetButtonDown("Y_1") && restartAllow || Input.GetButtonDown("LB_1") && restartAllow
			|| Input.GetButtonDown("A_1") && restartAllow && lord.gameState == Timelord.GameState.Death
			|| Input.GetKeyDown(KeyCode.Space) && restartAllow && lord.gameState == Timelord.GameState.Death
			|| Input.GetAxis("TriggersR_1") == 1 && restartAllow && lord.gameState == Timelord.GameState.Death ||
			   Input.GetAxis("TriggersL_1") == 1 && restartAllow && lord.gameState == Timelord.GameState.Death){
			restartAllow = false;
			RestartGame();
		}
		
		// Space, A and the fully pressed triggers advance to the next level once lord.won is set,
		// guarded by nextAllow.
		if (Input.GetKeyDown(KeyCode.Space) && nextAllow && lord.won || Input.GetButtonDown("A_1") && nextAllow && lord.won
			|| Input.GetAxis("TriggersR_1") == 1 && nextAllow && lord.won ||
			   Input.GetAxis("TriggersL_1") == 1 && nextAllow && lord.won){
			nextAllow = false;
			NextLevel();
		}
		
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Start_1")) {
			TogglePauseGame();
		}
		
		// Back_1 writes fixed MainGame level preferences and reloads the current scene at once,
		// without the loader transition.
		if (Input.GetButtonDown("Back_1")) {
			PlayerPrefs.SetString("LevelType", "MainGame");
			PlayerPrefs.SetInt("WorldLoad", 1);
			PlayerPrefs.SetString("PackMenuLoad", "MainGame_1");
			PlayerPrefs.SetString("LevelLoad", "Tut1_1");
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	private void ExitGame () {
		sounder.Play(SoundGen.SoundMode.Game_Exit, 0);
		
		// Hides one exit door object and shows the other.
		exit_door1.active = false;
		exit_door2.active = true;
		
		lord.ambCtrl.runOff = true;
		lord.ambCtrl.changing = true;
		
		lord.ambCtrl2.runOff = true;
		lord.ambCtrl2.changing = true;
		
		// The loader is spawned at the origin, then parented to camLoad with zero local position
		// and rotation, so it sits on the camera rig.
		GameObject camFader = (GameObject)GameObject.Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity);
		camFader.transform.SetParent(camLoad);
		camFader.transform.localPosition = Vector3.zero;
		camFader.transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		Loader_Motor camLoader = camFader.GetComponent<Loader_Motor>();
		
		camLoader.isLoading = true;
		PlayerPrefs.SetInt("NoCutscene", 1);
		
		// The target scene is LevelEditor when the level type is LevelEditor, and LevelSelect
		// otherwise; the Credits level overrides both with MainMenu.
		if (PlayerPrefs.GetString("LevelType") == "LevelEditor"){
			camLoader.loadLevel = "LevelEditor";
		} else {
			camLoader.loadLevel = "LevelSelect";
		}
		
		if (PlayerPrefs.GetString("LevelLoad") == "Credits"){
			camLoader.loadLevel = "MainMenu";
		}
		
		camLoader.speed = speedExit;
		camLoader.scaleFunction = Loader_Motor.Function.Turn_On;
		camLoader.scaleMode = Loader_Motor.Mode.Simple_Right;
		
		camLoader.animMode = Loader_Motor.AnimMode.Custom;
		camLoader.animCurve = curveExit;
		
		camLoader.Run();
	}

	public void NextLevel () {
		
		sounder.Play(SoundGen.SoundMode.GUIMenu_Win, 0);
		
		lord.ambCtrl.runOff = true;
		lord.ambCtrl.changing = true;

		lord.ambCtrl2.runOff = true;
		lord.ambCtrl2.changing = true;
		
		// When RandomMod is 1, randomMod.RunRandom runs before the transition, both here and on
		// restart.
		if (PlayerPrefs.GetInt("RandomMod") == 1)
			randomMod.RunRandom();
		
		GameObject camFader = (GameObject)GameObject.Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity);
		camFader.transform.SetParent(camLoad);
		camFader.transform.localPosition = Vector3.zero;
		camFader.transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		Loader_Motor camLoader = camFader.GetComponent<Loader_Motor>();
		camLoader.isLoading = true;
		
		if (PlayerPrefs.GetString("LevelType") == "LevelEditor"){
			camLoader.loadLevel = "LevelEditor";
		} else {
			// The current level's index in lord.order is looked up by the key
			// "LevelLoad,LevelType".
			int currentLevelID = lord.order.GetIndex(PlayerPrefs.GetString("LevelLoad") + ',' + PlayerPrefs.GetString("LevelType"));
		
			if (PlayerPrefs.HasKey("SpeedRun")){
				// In speed-run mode, the finished level is marked by setting
				// A_<LevelType>_<LevelLoad> to 1.
				PlayerPrefs.SetInt("A_" + PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad"), 1);
			}
		
			if (PlayerPrefs.GetString("LevelLoad") == "Credits"){
				camLoader.loadLevel = "MainMenu";
				PlayerPrefs.SetInt("CreditsDone", 1);
			} else {
			
				// Reads lord.order from the entry after the current one. A plain entry "X,Y" loads
				// GameScene with LevelLoad X and LevelType Y. An entry containing NEXT is split at
				// the comma. If its first part is exactly NEXT, the scene named by the second part
				// loads and LevelLoad becomes NEXT. Otherwise the first part is a preference key:
				// if that key already exists, the loop moves on to the following entry; if not,
				// the key is set to 1 and the second part loads as a scene. Any entry containing
				// Win also sets EndCutscene.
				while (!gotNextLevel){
					string nextLevel = lord.order.GetValue(currentLevelID + 1);
					
					Debug.Log ("b2 " + nextLevel);
					
					if (nextLevel.Contains("NEXT")){
						
						if (nextLevel.Contains("Win"))
							PlayerPrefs.SetInt("EndCutscene", 1);
					
						string split = nextLevel.Split(","[0])[0];
						string split2 = nextLevel.Split(","[0])[1];
						Debug.Log ("c3 " + split);
						
						if (split == "NEXT"){
							Debug.Log ("d4 " + split + "     " + split2);
							camLoader.loadLevel = split2;
							PlayerPrefs.SetString("LevelType", split2);
							PlayerPrefs.SetString("LevelLoad", split);
							gotNextLevel = true;
						} else if (PlayerPrefs.HasKey(split)){
							currentLevelID++;
						} else {
							PlayerPrefs.SetInt(split, 1);
							camLoader.loadLevel = split2;
							gotNextLevel = true;
						}
					} else {
						camLoader.loadLevel = "GameScene";
						PlayerPrefs.SetString("LevelType", nextLevel.Split(","[0])[1]);
						PlayerPrefs.SetString("LevelLoad", nextLevel.Split(","[0])[0]);
						gotNextLevel = true;
					}
				}
			}
		}
		
		camLoader.UseBehind = true;
		// The backdrop behind the fade is gold when msg.gold is 3 and green otherwise.
		if (msg.gold == 3){
			camLoader.BehindCol = goldCol;
		} else {
			camLoader.BehindCol = greenCol;
		}
		camLoader.speed = speedNext;
		camLoader.scaleFunction = Loader_Motor.Function.Turn_On;
		camLoader.scaleMode = Loader_Motor.Mode.Simple_Right;
		
		camLoader.animMode = Loader_Motor.AnimMode.Custom;
		camLoader.animCurve = curveNext;
		
		camLoader.Run();
	}

	private void RestartGame () {
		PlayerPrefs.SetInt("HideLevelIntro", 1);
		PlayerPrefs.SetInt("HideLevelIntro2", 1);
		
		sounder.Play(SoundGen.SoundMode.Level_Reset);
		
		lord.ambCtrl.runOff = true;
		lord.ambCtrl.changing = true;

		lord.ambCtrl2.runOff = true;
		lord.ambCtrl2.changing = true;
		
		// Setting Death here also makes TogglePauseGame ignore pause input during the restart
		// transition.
		lord.gameState = Timelord.GameState.Death;
		
		if (PlayerPrefs.GetInt("RandomMod") == 1)
			randomMod.RunRandom();
	
		GameObject camFader = (GameObject)GameObject.Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity);
		camFader.transform.SetParent(camLoad);
		camFader.transform.localPosition = Vector3.zero;
		camFader.transform.localRotation = Quaternion.Euler(0, 0, 0);

		Loader_Motor camLoader = camFader.GetComponent<Loader_Motor>();
		camLoader.isLoading = true;
		// The currently loaded scene is reloaded by name, behind a red backdrop.
		camLoader.loadLevel = Application.loadedLevelName;
		
		camLoader.UseBehind = true;
		camLoader.BehindCol = Color.red;
		camLoader.speed = speedRestart;
		camLoader.scaleFunction = Loader_Motor.Function.Turn_On;
		camLoader.scaleMode = Loader_Motor.Mode.Simple_Right;
		
		camLoader.animMode = Loader_Motor.AnimMode.Custom;
		camLoader.animCurve = curveRestart;
		
		camLoader.Run();
	}
	
	private void TogglePauseGame () {
		// Pause input is ignored while rewinding or in the Death state; otherwise
		// MSGMotor.PauseSwitch handles the toggle.
		if (lord.gameState != Timelord.GameState.Rewinding && 
			lord.gameState != Timelord.GameState.Death){
			msg.PauseSwitch();
		}
	}
	
	public void SetPause (bool state) {
		pauseState = state;
		
		if (pauseState){
			// The state before pausing is saved so that unpausing can restore it.
			lastState = lord.gameState;
			lord.gameState = Timelord.GameState.Paused;
		} else {
			StartCoroutine(UnPause());
		}
	}

	private IEnumerator UnPause (){
		// The saved state returns only after a 0.1 s delay, so the game stays Paused for that
		// moment after SetPause(false).
		yield return new WaitForSeconds(0.1f);
		lord.gameState = lastState;
	}
}
