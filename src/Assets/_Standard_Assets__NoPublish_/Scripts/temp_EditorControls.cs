/*
 * Lets the user pick a level by mode, world number and level number, and opens it in the
 * LevelEditor scene. Start restores the last choice from PlayerPrefs. Every OnGUI button that
 * changes the choice calls RefreshLoad, which marks with " [S]" each of five nearby level names
 * that have already been opened. LoadNext saves the choice and the target name before it switches
 * scenes.
 */
using UnityEngine;

public class temp_EditorControls : MonoBehaviour {
	/// <summary>
	/// Each suffix holds " [S]" or "" for one level offset: hasData is levelNum, hasData1 is +1,
	/// hasData2 is +2, hasData3 is -1 and hasData4 is -2.
	/// </summary>
	string hasData;
	string hasData1;
	string hasData2;
	string hasData3;
	string hasData4;
	
	string levelMode = "Level";
	int worldNum = 1;
	int levelNum = 1;
	// Use this for initialization
	void Start () {
			
		if(PlayerPrefs.HasKey("TEMP_Editor_levelNum")) {
			levelNum = PlayerPrefs.GetInt("TEMP_Editor_levelNum");
		}
		if(PlayerPrefs.HasKey("TEMP_Editor_levelMode")) {
			levelMode = PlayerPrefs.GetString("TEMP_Editor_levelMode");
		}
		if(PlayerPrefs.HasKey("TEMP_Editor_worldNum")) {
			worldNum = PlayerPrefs.GetInt("TEMP_Editor_worldNum");
		}
		
		// OnGUI only reads the markers, so they must be computed here for the restored choice
		// before the first draw.
		RefreshLoad();	
		
	}
	
	void OnGUI() {
		if(GUI.Button(new Rect(Screen.width - 100,0,100,20), "[MENU]")) {
			Application.LoadLevel("MainMenu");	
		}
		
		GUI.Label(new Rect(10,10,100,20),"Mode: "+levelMode);
		if(GUI.Button(new Rect(10,30,100,30), "Tut")) {
			levelMode = "Tut";
			RefreshLoad();
		}
		if(GUI.Button(new Rect(110,30,100,30), "Basic")) {
			levelMode = "Basic";
			RefreshLoad();
		}
		if(GUI.Button(new Rect(210,30,100,30), "Level")) {
			levelMode = "Level";
			RefreshLoad();
		}
		
		GUI.Label(new Rect(10,60,100,20),"World Num: "+worldNum);
		if(GUI.Button(new Rect(10,80,100,30), "-")) {
			worldNum--;			
			// World numbers are clamped to 1..30 and level numbers to 1..50.
			if(worldNum < 1) {
				worldNum = 1;	
			}
			RefreshLoad();
		}
		if(GUI.Button(new Rect(110,80,100,30), "+")) {
			worldNum++;
			if(worldNum > 30) {
				worldNum = 30;	
			}
			RefreshLoad();
		}		
		
		GUI.Label(new Rect(10,110,100,20),"Level Num: "+levelNum);
		
		if(GUI.Button(new Rect(10,130,100,30), "-")) {
			levelNum--;			
			if(levelNum < 1) {
				levelNum = 1;	
			}
			RefreshLoad();
		}
		if(GUI.Button(new Rect(110,130,100,30), "+")) {
			levelNum++;
			if(levelNum > 50) {
				levelNum = 50;	
			}
			RefreshLoad();
		}	
		// Deletes the whole persistent data folder and everything under it.
		if(GUI.Button(new Rect(10,Screen.height-60,100,30), "ResetMap")) {	
			System.IO.DirectoryInfo mapDirectory = new System.IO.DirectoryInfo(Application.persistentDataPath);
			mapDirectory.Delete(true);
		}	
		
		if(GUI.Button(new Rect(10,Screen.height-30,100,30), "ResetPrefs")) {	
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			// Reloads MainLoad after the stored values are wiped.
			Application.LoadLevel("MainLoad");
		}

		// The neighbour offsets are not clamped, so with levelNum 1 this button reads
		// "MainGame_Level1_-1".
		if(GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2 - 60,200,30), ""+"MainGame_"+levelMode+worldNum+"_"+(levelNum-2)+hasData4)) {
			LoadNext("MainGame_"+levelMode+worldNum+"_"+(levelNum - 2)); 
		}		
		
		if(GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2 - 30,200,30), ""+"MainGame_"+levelMode+worldNum+"_"+(levelNum-1)+hasData3)) {
			LoadNext("MainGame_"+levelMode+worldNum+"_"+(levelNum - 1)); 
		}
		
		// The current level gets the larger button in the middle of the screen.
		if(GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2,200,100), ""+"MainGame_"+levelMode+worldNum+"_"+(levelNum)+hasData)) {
			LoadNext("MainGame_"+levelMode+worldNum+"_"+(levelNum)); 
		}

		if(GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2 + 100,200,30), ""+"MainGame_"+levelMode+worldNum+"_"+(levelNum+1)+hasData1)) {
			LoadNext("MainGame_"+levelMode+worldNum+"_"+(levelNum + 1)); 
		}			
		if(GUI.Button(new Rect(Screen.width/2 - 100,Screen.height/2 + 130,200,30), ""+"MainGame_"+levelMode+worldNum+"_"+(levelNum+2)+hasData2)) {
			LoadNext("MainGame_"+levelMode+worldNum+"_"+(levelNum + 2)); 
		}		
		
	}
	
	/// <summary>
	/// Saves the current choice so Start restores it when this scene returns. It stores the target
	/// in EditorLoad and writes the attempt key that RefreshLoad checks.
	/// </summary>
	void LoadNext(string loadData) {
		PlayerPrefs.SetInt("TEMP_Editor_levelNum",levelNum);
		PlayerPrefs.SetInt("TEMP_Editor_worldNum",worldNum);
		PlayerPrefs.SetString("TEMP_Editor_levelMode",levelMode);
		PlayerPrefs.SetString("EditorLoad",loadData);
		PlayerPrefs.SetString("TEMP_Editor_Attemped_"+loadData, levelMode);
		PlayerPrefs.Save();
		Application.LoadLevel("LevelEditor");	
	}
	void RefreshLoad() {
		// For levelMode "Tut", worldNum 2 and levelNum 3, this checks
		// "TEMP_Editor_Attemped_MainGame_Tut2_3".
		if(PlayerPrefs.HasKey("TEMP_Editor_Attemped_"+"MainGame_"+levelMode+worldNum+"_"+(levelNum))) {
			hasData = " [S]";
		} else {
			hasData = "";	
		}
		
		if(PlayerPrefs.HasKey("TEMP_Editor_Attemped_"+"MainGame_"+levelMode+worldNum+"_"+(levelNum+1))) {
			hasData1 = " [S]";
		} else {
			hasData1 = "";	
		}
		if(PlayerPrefs.HasKey("TEMP_Editor_Attemped_"+"MainGame_"+levelMode+worldNum+"_"+(levelNum+2))) {
			hasData2 = " [S]";
		} else {
			hasData2 = "";	
		}
		if(PlayerPrefs.HasKey("TEMP_Editor_Attemped_"+"MainGame_"+levelMode+worldNum+"_"+(levelNum-1))) {
			hasData3 = " [S]";
		} else {
			hasData3 = "";	
		}
		if(PlayerPrefs.HasKey("TEMP_Editor_Attemped_"+"MainGame_"+levelMode+worldNum+"_"+(levelNum-2))) {
			hasData4 = " [S]";
		} else {
			hasData4 = "";	
		}
		
		
	}
}
