using UnityEngine;

///<summary>
///Loads gameplay scenes while carrying over data.
///</summary>
public class Editor_SceneLoader : MonoBehaviour {
	
	///<summary>
	///Loads the game scene while carrying over the level editor data.
	///</summary>
	public void LoadTest () {
		// Copies the editor level under LevelLoad; Save writes prefs to disk before the scene
		// switch.
		PlayerPrefs.SetString("LevelLoad",PlayerPrefs.GetString("EditorLoad"));
		PlayerPrefs.SetString("LevelType","LevelEditor");
		PlayerPrefs.Save();
		
		Application.LoadLevel("GameScene");
	}
}
