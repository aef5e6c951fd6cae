/*
 * Runs the main menu's scene transitions with Loader instances parented to the camera. On Awake it
 * moves a saved ContinueLoad value back into LevelLoad (or removes LevelLoad when that value is
 * empty), then plays a Turn_Off, Simple_Left loader with isLoading false. Load takes a mode string
 * and sets the loader's target scene, backing colour and PlayerPrefs keys for that mode. It then
 * ends the ambience and plays a Turn_On, Simple_Right loader with the play curve and speed.
 */
using UnityEngine;

public class MainMenu_Load : MonoBehaviour 
{
	public Transform cam;
	public GameObject Loader;

	public MainMenu_Ambience ambience;

	public AnimationCurve curvePlay;
	public AnimationCurve curveLoad;
	public float speedPlay;
	public float speedLoad;

	public RandomMod randomMod;



	void Awake()
	{
		// Load("Credits") copies LevelLoad into ContinueLoad before overwriting it, and this block
		// puts it back. If LevelLoad had no key, GetString gave "" and the empty branch removes
		// LevelLoad again, so a missing key stays missing.
		if (PlayerPrefs.HasKey("ContinueLoad"))
		{
			if (PlayerPrefs.GetString("ContinueLoad") == "") { PlayerPrefs.DeleteKey("LevelLoad"); }
			else { PlayerPrefs.SetString("LevelLoad", PlayerPrefs.GetString("ContinueLoad")); }
			// Removing the key makes the restore happen once, not on every later menu visit.
			PlayerPrefs.DeleteKey("ContinueLoad");
		}
		GameObject new_loader = Instantiate(Loader, new Vector3(0,0,0), Quaternion.identity);
		new_loader.transform.SetParent(cam);
		new_loader.transform.localPosition = Vector3.zero;
		Loader_Motor loader_motor = new_loader.GetComponent<Loader_Motor>();
		// This loader only plays the opening animation and requests no scene.
		loader_motor.isLoading = false;
		loader_motor.speed = speedLoad;
		loader_motor.scaleFunction = Loader_Motor.Function.Turn_Off;
		loader_motor.scaleMode = Loader_Motor.Mode.Simple_Left;
		loader_motor.UseBehind = false;
		loader_motor.animMode = Loader_Motor.AnimMode.Custom;
		loader_motor.animCurve = curveLoad;
		loader_motor.Run();
		
		Debug.Log("run load");
	}

	/// <summary>
	/// Modes are compared exactly. An unmatched mode keeps the prefab's loadLevel but still ends
	/// the ambience and runs the animation.
	/// </summary>
	public void Load(string mode)
	{
		GameObject new_loader = Instantiate(Loader, new Vector3(0,0,0), Quaternion.identity);
		new_loader.transform.SetParent(cam);
		new_loader.transform.localPosition = Vector3.zero;
		Loader_Motor loader_motor = new_loader.GetComponent<Loader_Motor>();
		loader_motor.isLoading = true;
		loader_motor.UseBehind = false;
		if (mode == "Play")
		{
			loader_motor.loadLevel = "WorldSelect";
		}
		if (mode == "Editor_Bought")
		{
			loader_motor.loadLevel = "EditorMenu";
		}
		if (mode == "Quit")
		{
			Application.Quit();
			loader_motor.UseBehind = true;
			loader_motor.BehindCol = Color.red;
			loader_motor.isLoading = false;
		}
		if (mode == "Reset_Next")
		{
			loader_motor.loadLevel = "MainLoad";
			loader_motor.UseBehind = true;
			loader_motor.BehindCol = Color.red;
		}

		if (mode == "Credits")
		{
			loader_motor.loadLevel = "GameScene";
			loader_motor.UseBehind = true;
			loader_motor.BehindCol = Color.white;
			PlayerPrefs.SetString("LevelType", "MainGame");
			PlayerPrefs.SetString("ContinueLoad", PlayerPrefs.GetString("LevelLoad"));
			PlayerPrefs.SetString("LevelLoad", "Credits");

		}

		if (mode == "Continue")
		{
			if (PlayerPrefs.GetInt("RandomMod") == 1)
			{
				randomMod.RunRandom();

			}
			PlayerPrefs.DeleteKey("NoCutscene");
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!" + PlayerPrefs.GetString("LevelLoad"));
			if (PlayerPrefs.GetString("LevelLoad") == "NEXT")
			{
				PlayerPrefs.SetString("LevelType", "MainGame");
				loader_motor.loadLevel = "WorldSelect";
			}
			else
			{
				PlayerPrefs.SetString("LevelType", "MainGame");
				// Seeds the tutorial only when both keys are absent. Once ContinueFirst exists, a
				// later removal of LevelLoad does not reseed it, until PlayerPrefs.DeleteAll
				// clears ContinueFirst.
				if (!PlayerPrefs.HasKey("ContinueFirst") && !PlayerPrefs.HasKey("LevelLoad")) 
				{
					PlayerPrefs.SetString("LevelLoad", "Tut1_1");
					PlayerPrefs.SetInt("WorldLoad", 1);
					PlayerPrefs.SetInt("ContinueFirst", 1);
				}
				loader_motor.loadLevel = "GameScene";


			}
			
			
		}
		
		// Runs for every mode, including Quit.
		ambience.End();

		loader_motor.speed = speedPlay;
		loader_motor.scaleFunction = Loader_Motor.Function.Turn_On;
		loader_motor.scaleMode = Loader_Motor.Mode.Simple_Right;
		loader_motor.animMode = Loader_Motor.AnimMode.Custom;
		loader_motor.animCurve = curvePlay;
		loader_motor.Run();
		

	}
}
