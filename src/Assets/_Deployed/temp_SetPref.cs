/*
 * Builds a developer panel drawn with Unity's immediate-mode GUI that rewrites PlayerPrefs keys
 * and then reloads or switches scenes. Start restores the panel's visibility from the GUI_STATE
 * key, and Update toggles it with P, writing GUI_STATE back so the choice survives a reload. The
 * panel's buttons and the N shortcut only work while the V_Deploy string equals "Debug". Level
 * buttons write LevelType, WorldLoad, PackMenuLoad and LevelLoad, built from packNum, and then
 * reload the open scene. Win buttons write W_, A_ and U_ progress keys in bulk, and theme, decal,
 * color and mod buttons each write one setting before reloading.
 */
using UnityEngine;

public class temp_SetPref : MonoBehaviour {

	/// <summary>
	/// Whether the expanded panel is open; opening it hides every child of the object named
	/// &lt;Top_GUI&gt;, and closing it shows them again.
	/// </summary>
	private bool guiOn;
	/// <summary>
	/// Master switch for the whole panel. It defaults to true, so the panel shows on first run
	/// before GUI_STATE exists.
	/// </summary>
	private bool guiOn2 = true;

	/// <summary>
	/// Pack selected by the + and - buttons; it feeds every level-button label and every key those
	/// buttons write. It has no bounds, so pressing - at 1 gives 0, and the buttons then write keys
	/// such as Level0_1 and MainGame_0.
	/// </summary>
	private int packNum = 1;

	/// <summary>
	/// Runs once when the component starts and restores guiOn2 from the stored GUI_STATE. If the
	/// key is missing, guiOn2 keeps its field initializer, true.
	/// </summary>
	void Start () {

		if(!PlayerPrefs.HasKey ("GUI_STATE")){ //If key is empty, return.
			return;
		}
		
		// Only a stored 1 turns the panel on; 0 or any other stored integer turns it off.
		if (PlayerPrefs.GetInt ("GUI_STATE") == 1) {
			guiOn2 = true;
		}
		else{
			guiOn2 = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// If n is pressed, signal Win. //
		if(Input.GetKeyDown(KeyCode.N) && PlayerPrefs.GetString ("V_Deploy") == "Debug"){
			// GetString returns an empty string when V_Deploy is missing, so N does nothing unless
			// the key is exactly "Debug". WinThis does not call Save, so the key it writes stays
			// in memory until something saves it.
			WinThis();
		}

		// P flips the master switch and writes the matching 0 or 1 to GUI_STATE, which Start reads
		// when this component starts again. This toggle is not gated on V_Deploy, but the panel it
		// controls is.
		if(Input.GetKeyDown(KeyCode.P)){
			if(guiOn2){
				guiOn2 = false;
				PlayerPrefs.SetInt ("GUI_STATE", 0);
			}
			else{
				guiOn2 = true;
				PlayerPrefs.SetInt ("GUI_STATE", 1);
			}
		}

	}

	/// <summary>
	/// Unity can call OnGUI several times per frame for layout and repaint events, while GUI.Button
	/// returns true only on the event where the click happens, so each button body runs once per
	/// click. Every button sits behind two gates: guiOn2 must be on and V_Deploy must equal
	/// "Debug".
	/// </summary>
	void OnGUI(){
		if (guiOn2) {
			
			if(PlayerPrefs.GetString ("V_Deploy") == "Debug"){
				// The Controls button is the only widget drawn while the panel is collapsed,
				// placed a quarter of the way across the screen and 70 pixels above the bottom
				// edge.
				if (GUI.Button (new Rect (Screen.width/4, Screen.height - 70, 60, 60), "Controls")) {
					// Each branch flips guiOn and sets the active flag of every direct child of
					// <Top_GUI>. Children further down are affected only through their parent. The
					// flags always move opposite to guiOn: panel open means those children are
					// hidden.
					if (guiOn) {
						guiOn = false;
						Transform parentTransform = GameObject.Find ("<Top_GUI>").transform;
						foreach (Transform t in parentTransform) {
							t.gameObject.active = true;
						}
					} else {
						guiOn = true;
						Transform parentTransform = GameObject.Find ("<Top_GUI>").transform;
						foreach (Transform t in parentTransform) {
							t.gameObject.active = false;
						}
					}
				}
				// Everything below is drawn only while the panel is expanded. Buttons are laid out
				// on a fixed grid of 40 by 30 pixels from the top-left corner; the +/- column is
				// at x 0 and the level grid starts at x 40.
				if (guiOn) {
					// Pack Number;
					if (GUI.Button (new Rect (0, 0, 40, 30), "" + packNum)) {
					}
					
					// The button above this one only shows the current packNum and does nothing
					// when clicked.
					if (GUI.Button (new Rect (0, 30, 40, 30), "+")) {
						packNum += 1;
					}
					
					if (GUI.Button (new Rect (0, 60, 40, 30), "-")) {
						packNum -= 1;
					}




			
					// The label always reads Tut1, but the keys follow packNum. With packNum 3
					// this writes WorldLoad 3, PackMenuLoad "MainGame_3" and LevelLoad "Tut3_1".
					// LoadLevel with loadedLevel then reloads the scene that is already open.
					if (GUI.Button (new Rect (280, 0, 40, 30), "Tut1")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Tut" + packNum + "_1");
						Application.LoadLevel(Application.loadedLevel);
					}

					// Like Tut1, the label is fixed and the value follows packNum: with packNum 2
					// LevelLoad becomes "Bas2_A".
					if (GUI.Button (new Rect (280, 30, 40, 30), "BasA")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Bas" + packNum + "_A");
						Application.LoadLevel(Application.loadedLevel);
					}

					//First Set:
			
					if (GUI.Button (new Rect (40, 0, 40, 30), "" + packNum + "_1")) {
						// Each grid button writes the same four keys and differs only in the level
						// suffix. For example, with packNum 2 the "2_7" button writes LevelType
						// "MainGame", WorldLoad 2, PackMenuLoad "MainGame_2" and LevelLoad
						// "Level2_7". These buttons do not call PlayerPrefs.Save before the
						// reload.
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_1");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 0, 40, 30), "" + packNum + "_2")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_2");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (120, 0, 40, 30), "" + packNum + "_3")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_3");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (160, 0, 40, 30), "" + packNum + "_4")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_4");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (200, 0, 40, 30), "" + packNum + "_5")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_5");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (240, 0, 40, 30), "" + packNum + "_6")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_6");
						Application.LoadLevel(Application.loadedLevel);
					}
					
					
					// Second row of the grid, levels 7 to 12, at y 30 with the same 40-pixel
					// column spacing as the first row.
					if (GUI.Button (new Rect (40, 30, 40, 30), "" + packNum + "_7")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_7");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 30, 40, 30), "" + packNum + "_8")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_8");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (120, 30, 40, 30), "" + packNum + "_9")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_9");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (160, 30, 40, 30), "" + packNum + "_10")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_10");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (200, 30, 40, 30), "" + packNum + "_11")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_11");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (240, 30, 40, 30), "" + packNum + "_12")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_12");
						Application.LoadLevel(Application.loadedLevel);
					}
					
					
					// Third row, levels 13 to 18, at y 60.
					if (GUI.Button (new Rect (40, 60, 40, 30), "" + packNum + "_13")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_13");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 60, 40, 30), "" + packNum + "_14")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_14");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (120, 60, 40, 30), "" + packNum + "_15")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_15");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (160, 60, 40, 30), "" + packNum + "_16")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_16");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (200, 60, 40, 30), "" + packNum + "_17")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_17");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (240, 60, 40, 30), "" + packNum + "_18")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_18");
						Application.LoadLevel(Application.loadedLevel);
					}


					// Fourth row starts here with levels 19 and 20 at y 90. These two are drawn
					// for every packNum.
					if (GUI.Button (new Rect (40, 90, 40, 30), "" + packNum + "_19")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_19");
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 90, 40, 30), "" + packNum + "_20")) {
						PlayerPrefs.SetString ("LevelType", "MainGame");
						PlayerPrefs.SetInt ("WorldLoad", packNum);
						PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
						PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_20");
						Application.LoadLevel(Application.loadedLevel);
					}

					// Levels 21 to 25 fill the rest of the fourth row and are drawn only when
					// packNum is exactly 6. For any other pack the row stops after level 20.
					if (packNum == 6) {

						if (GUI.Button (new Rect (120, 90, 40, 30), "" + packNum + "_21")) {
							PlayerPrefs.SetString ("LevelType", "MainGame");
							PlayerPrefs.SetInt ("WorldLoad", packNum);
							PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
							PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_21");
							Application.LoadLevel(Application.loadedLevel);
						}
						if (GUI.Button (new Rect (160, 90, 40, 30), "" + packNum + "_22")) {
							PlayerPrefs.SetString ("LevelType", "MainGame");
							PlayerPrefs.SetInt ("WorldLoad", packNum);
							PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
							PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_22");
							Application.LoadLevel(Application.loadedLevel);
						}
						if (GUI.Button (new Rect (200, 90, 40, 30), "" + packNum + "_23")) {
							PlayerPrefs.SetString ("LevelType", "MainGame");
							PlayerPrefs.SetInt ("WorldLoad", packNum);
							PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
							PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_23");
							Application.LoadLevel(Application.loadedLevel);
						}
						if (GUI.Button (new Rect (240, 90, 40, 30), "" + packNum + "_24")) {
							PlayerPrefs.SetString ("LevelType", "MainGame");
							PlayerPrefs.SetInt ("WorldLoad", packNum);
							PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
							PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_24");
							Application.LoadLevel(Application.loadedLevel);
						}
						if (GUI.Button (new Rect (280, 90, 40, 30), "" + packNum + "_25")) {
							PlayerPrefs.SetString ("LevelType", "MainGame");
							PlayerPrefs.SetInt ("WorldLoad", packNum);
							PlayerPrefs.SetString ("PackMenuLoad", "MainGame_" + packNum);
							PlayerPrefs.SetString ("LevelLoad", "Level" + packNum + "_25");
							Application.LoadLevel(Application.loadedLevel);
						}

					}


			
					// Bulk-completion buttons sit in the row at y 150. Win This uses whatever
					// LevelType and LevelLoad are stored at the moment of the click.
					if (GUI.Button (new Rect (0, 150, 60, 30), "Win All")) {
						WinAll();
					}
			
					if (GUI.Button (new Rect (60, 150, 60, 30), "Win P1")) {
						WinPack1();
					}

					if (GUI.Button (new Rect (120, 150, 60, 30), "Win P2")) {
						WinPack2();
					}

					if (GUI.Button (new Rect (180, 150, 60, 30), "Win This")) {
						WinThis();
					}
					
					// DeleteAll also removes V_Deploy and GUI_STATE, so after this click the panel
					// and the N shortcut stay inactive until V_Deploy is set to "Debug" again.
					// Save writes the now-empty store to disk before the MainLoad scene is loaded.
					if (GUI.Button (new Rect (0, 120, 120, 30), "Reset Progress")) {
						PlayerPrefs.DeleteAll();
						PlayerPrefs.Save();
						Application.LoadLevel ("MainLoad");
					}

					// THEMES
					if (GUI.Button (new Rect (0, 180, 80, 30), "T: Normal")) {
						// Theme, decal, color and mod buttons all follow the same pattern: write
						// one setting, Save, then reload the open scene.
						PlayerPrefs.SetString ("Mod_ThemePack", "Normal");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 180, 80, 30), "T: Minimal")) {
						PlayerPrefs.SetString ("Mod_ThemePack", "Minimal");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					// Decals
					if (GUI.Button (new Rect (0, 210, 80, 30), "D: Normal")) {
						PlayerPrefs.SetString ("PlayerDecal", "Normal");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 210, 80, 30), "D: Star")) {
						PlayerPrefs.SetString ("PlayerDecal", "Star");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (160, 210, 80, 30), "D: Planet")) {
						PlayerPrefs.SetString ("PlayerDecal", "Planet");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (240, 210, 80, 30), "D: Rocks")) {
						PlayerPrefs.SetString ("PlayerDecal", "Rocks");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (320, 210, 80, 30), "D: Test")) {
						PlayerPrefs.SetString ("PlayerDecal", "Test");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}


					// Player Colors
					if (GUI.Button (new Rect (0, 240, 50, 30), "C: N")) {
						// The C: buttons each write three float channels under PlayerColor_R, _G
						// and _B. C: N writes 0 to all three, and the other buttons write the
						// fixed fractions shown.
						PlayerPrefs.SetFloat ("PlayerColor_R", 0);
						PlayerPrefs.SetFloat ("PlayerColor_G", 0);
						PlayerPrefs.SetFloat ("PlayerColor_B", 0);
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (50, 240, 50, 30), "C: 1")) {
						PlayerPrefs.SetFloat ("PlayerColor_R", 0.93333333f);
						PlayerPrefs.SetFloat ("PlayerColor_G", 0.26666668f);
						PlayerPrefs.SetFloat ("PlayerColor_B", 0.77647058f);
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (100, 240, 50, 30), "C: 2")) {
						PlayerPrefs.SetFloat ("PlayerColor_R", 0.78039215f);
						PlayerPrefs.SetFloat ("PlayerColor_G", 0.07450981f);
						PlayerPrefs.SetFloat ("PlayerColor_B", 0.89803921f);
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (150, 240, 50, 30), "C: 3")) {
						PlayerPrefs.SetFloat ("PlayerColor_R", 0.56862745f);
						PlayerPrefs.SetFloat ("PlayerColor_G", 0.17254902f);
						PlayerPrefs.SetFloat ("PlayerColor_B", 0.97647058f);
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					// The M: buttons write the same Mod_ThemePack key as the T: buttons above, so
					// whichever was clicked last is the one stored.
					if (GUI.Button (new Rect (0, 270, 80, 30), "M: Robotic")) {
						PlayerPrefs.SetString ("Mod_ThemePack", "Robotic");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					
					if (GUI.Button (new Rect (80, 270, 80, 30), "M: Funky")) {
						PlayerPrefs.SetString ("Mod_ThemePack", "Funky");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					if (GUI.Button (new Rect (160, 270, 80, 30), "M: Rainbow")) {
						// The label says Rainbow, but the stored value is "RainbowTrail", the same
						// spelling used in the U_Mod_RainbowTrail key that ModsUnlock writes.
						PlayerPrefs.SetString ("Mod_ThemePack", "RainbowTrail");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					if (GUI.Button (new Rect (240, 270, 80, 30), "M: 3DWorld")) {
						PlayerPrefs.SetString ("Mod_ThemePack", "3DWorld");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					// Resets Mod_ThemePack to "Normal" and sets RandomMod to 1 in the same click.
					if (GUI.Button (new Rect (0, 300, 80, 30), "MRandom 1")) {
						PlayerPrefs.SetString ("Mod_ThemePack", "Normal");
						PlayerPrefs.SetInt("RandomMod", 1);
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					if (GUI.Button (new Rect (80, 300, 80, 30), "MRandom 0")) {
						// This removes the RandomMod key entirely rather than storing 0, so a
						// later HasKey check on RandomMod returns false.
						PlayerPrefs.DeleteKey("RandomMod");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}

					// Sets six U_Mod_ flags to 1, one for each mod name used by the theme buttons
					// apart from Normal.
					if (GUI.Button (new Rect (0, 330, 80, 30), "ModsUnlock")) {
						PlayerPrefs.SetInt("U_Mod_Minimal", 1);
						PlayerPrefs.SetInt("U_Mod_Robotic", 1);
						PlayerPrefs.SetInt("U_Mod_Funky", 1);
						PlayerPrefs.SetInt("U_Mod_RainbowTrail", 1);
						PlayerPrefs.SetInt("U_Mod_3DWorld", 1);
						PlayerPrefs.SetInt("U_Mod_FPS", 1);
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					if (GUI.Button (new Rect (80, 330, 80, 30), "M: FPS")) {
						PlayerPrefs.SetString ("Mod_ThemePack", "FPS");
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
				
			}
		}
		}
	}

	/// <summary>
	/// Builds the win key from two stored strings: with LevelType "MainGame" and LevelLoad
	/// "Level2_7" it writes 3 to "W_MainGame_Level2_7". If either string is missing, GetString
	/// returns an empty string and the key loses that part.
	/// </summary>
	void WinThis(){
		
		// Unlocks next area!
		PlayerPrefs.SetInt("W_" + PlayerPrefs.GetString ("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad") , 3);
		// Both calls look up the object named GUICam again; the first sets newWin on its MSGMotor
		// component and the second calls NextLevel on its GUIRaySense component, in that order.
		GameObject.Find ("GUICam").GetComponent <MSGMotor> ().newWin = true;
		GameObject.Find ("GUICam").GetComponent <GUIRaySense> ().NextLevel ();
	}

	/// <summary>
	/// Runs the three pack methods in order, which each save, then saves once more and switches to
	/// the LevelSelect scene.
	/// </summary>
	void WinAll(){
		WinPack1 ();
		WinPack2 ();
		WinPack3();
		PlayerPrefs.Save();
		Application.LoadLevel ("LevelSelect");
	}

	/// <summary>
	/// Writes 3 to 28 W_ keys for pack 1: Bas1 A to D, Tut1 1 to 4 and Level1 1 to 20.
	/// </summary>
	void WinPack1(){
		PlayerPrefs.SetInt("W_MainGame_Bas1_A", 3);
		PlayerPrefs.SetInt("W_MainGame_Bas1_B", 3);
		PlayerPrefs.SetInt("W_MainGame_Bas1_C", 3);
		PlayerPrefs.SetInt("W_MainGame_Bas1_D", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut1_1", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut1_2", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut1_3", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut1_4", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_1", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_2", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_3", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_4", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_5", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_6", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_7", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_8", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_9", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_10", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_11", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_12", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_13", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_14", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_15", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_16", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_17", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_18", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_19", 3);
		PlayerPrefs.SetInt("W_MainGame_Level1_20", 3);
		
		// Writes 1 to 25 A_ keys for pack 1: Bas1 A to C, Tut1 1 to 3 and Level1 1 to 19.
		PlayerPrefs.SetInt("A_MainGame_Bas1_A", 1);
		PlayerPrefs.SetInt("A_MainGame_Bas1_B", 1);
		PlayerPrefs.SetInt("A_MainGame_Bas1_C", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut1_1", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut1_2", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut1_3", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_1", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_2", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_3", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_4", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_5", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_6", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_7", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_8", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_9", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_10", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_11", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_12", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_13", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_14", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_15", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_16", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_17", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_18", 1);
		PlayerPrefs.SetInt("A_MainGame_Level1_19", 1);
		
		// Writes 2 to the pack-level W_MainGame_1 key and 1 to U_MainGame_2, which carries the
		// number of the following pack.
		PlayerPrefs.SetInt("W_MainGame_1", 2);
		PlayerPrefs.SetInt("U_MainGame_2", 1);

		// Saving here flushes the keys to disk even when this method runs alone from the Win P1
		// button, which does not reload the scene.
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Pack 2 follows the same layout as pack 1 with smaller sets: W_ keys at 3 for Bas2 A to C,
	/// Tut2 1 to 3 and Level2 1 to 20, then A_ keys at 1 for Bas2 A to C, Tut2 1 to 3 and Level2 1
	/// to 19.
	/// </summary>
	void WinPack2(){
		PlayerPrefs.SetInt("W_MainGame_Bas2_A", 3);
		PlayerPrefs.SetInt("W_MainGame_Bas2_B", 3);
		PlayerPrefs.SetInt("W_MainGame_Bas2_C", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut2_1", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut2_2", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut2_3", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_1", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_2", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_3", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_4", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_5", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_6", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_7", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_8", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_9", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_10", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_11", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_12", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_13", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_14", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_15", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_16", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_17", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_18", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_19", 3);
		PlayerPrefs.SetInt("W_MainGame_Level2_20", 3);
		
		PlayerPrefs.SetInt("A_MainGame_Bas2_A", 1);
		PlayerPrefs.SetInt("A_MainGame_Bas2_B", 1);
		PlayerPrefs.SetInt("A_MainGame_Bas2_C", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut2_1", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut2_2", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut2_3", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_1", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_2", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_3", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_4", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_5", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_6", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_7", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_8", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_9", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_10", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_11", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_12", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_13", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_14", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_15", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_16", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_17", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_18", 1);
		PlayerPrefs.SetInt("A_MainGame_Level2_19", 1);
		
		PlayerPrefs.SetInt("W_MainGame_2", 2);
		PlayerPrefs.SetInt("U_MainGame_3", 1);

		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Pack 3 has no button of its own and runs only through WinAll. It writes W_ keys at 3 for
	/// Bas3_A, Tut3_1 and Level3 1 to 20, and A_ keys at 1 for Bas3_A, Tut3_1 and Level3 1 to 19.
	/// </summary>
	void WinPack3(){
		PlayerPrefs.SetInt("W_MainGame_Bas3_A", 3);
		PlayerPrefs.SetInt("W_MainGame_Tut3_1", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_1", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_2", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_3", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_4", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_5", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_6", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_7", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_8", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_9", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_10", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_11", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_12", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_13", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_14", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_15", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_16", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_17", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_18", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_19", 3);
		PlayerPrefs.SetInt("W_MainGame_Level3_20", 3);
		
		PlayerPrefs.SetInt("A_MainGame_Bas3_A", 1);
		PlayerPrefs.SetInt("A_MainGame_Tut3_1", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_1", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_2", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_3", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_4", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_5", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_6", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_7", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_8", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_9", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_10", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_11", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_12", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_13", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_14", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_15", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_16", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_17", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_18", 1);
		PlayerPrefs.SetInt("A_MainGame_Level3_19", 1);
		
		// As in the other pack methods, the pack's own W_ key gets 2 and U_MainGame_ of the
		// following pack number, here 4, gets 1.
		PlayerPrefs.SetInt("W_MainGame_3", 2);
		PlayerPrefs.SetInt("U_MainGame_4", 1);
		
		PlayerPrefs.Save ();
	}
}
