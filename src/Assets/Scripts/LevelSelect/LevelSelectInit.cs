/*
 * Sets up the level-select scene: on Awake it spawns a loader prefab under the camera and
 * configures it, reads the saved level type and world number from PlayerPrefs, instantiates the
 * matching world prefab, and hands that world and the selection to the LevelSelectMotor before
 * calling its Init. Starting the motor is deferred: AllowRun is called only on the first Update
 * after the public loaded flag is set by other code. FetchData must run before LoadGame, because
 * LoadGame reads the loadWorld and gameType that FetchData fills.
 */
using UnityEngine;

public class LevelSelectInit : MonoBehaviour {

	public bool loaded;
	public Transform cam;
	
	public LevelSelectMotor motor;
	private LevelSelectMotor.LoadWorld loadWorld;
	private LevelSelectMotor.GameType gameType;
	
	public LevelSelect_Worlds worlds;
	
	public GameObject Loader;
	public AnimationCurve curveLoad;
	public float speedLoad;
	
	void Awake ()
	{		
		Debug.Log("TASK: < pack 2 world background >");
		
		GameObject loader_init = Instantiate(Loader, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		
		loader_init.transform.SetParent(cam);
		loader_init.transform.localPosition = Vector3.zero;
		Loader_Motor load_motor = loader_init.GetComponent<Loader_Motor>();
		// All loader settings are assigned before Run so they take effect when the loader starts.
		load_motor.isLoading = false;
		load_motor.speed = speedLoad;
		load_motor.scaleFunction = Loader_Motor.Function.Turn_Off;
		load_motor.scaleMode = Loader_Motor.Mode.Simple_Left;
		load_motor.UseBehind = false;
		load_motor.animMode = Loader_Motor.AnimMode.Custom;
		load_motor.animCurve = curveLoad;
		load_motor.Run();
		
		FetchData();
		LoadGame();
		SetupMotor();
	}
	
	void Update () {
		if(loaded)
		{
			// The flag is cleared before RunStart, so AllowRun fires once for each time loaded is
			// set to true.
			loaded = false;
			RunStart();
		}
	}
	
	
	void RunStart()
	{
		RunMotor();
	}
	
	void FetchData()
	{
		// If LevelType matches neither string, loadWorld and gameType keep their default enum
		// values.
		if(PlayerPrefs.GetString("LevelType") == "MainGame")
		{
			// A WorldLoad value outside 1 to 6 leaves loadWorld unchanged, while gameType is still
			// set to MainGame.
			switch (PlayerPrefs.GetInt("WorldLoad"))
			{
				case 1:
					loadWorld = LevelSelectMotor.LoadWorld.MainGame_Pack1;
					break;
				case 2:
					loadWorld = LevelSelectMotor.LoadWorld.MainGame_Pack2;
					break;
				case 3:
					loadWorld = LevelSelectMotor.LoadWorld.MainGame_Pack3;
					break;
				case 4:
					loadWorld = LevelSelectMotor.LoadWorld.MainGame_Pack4;
					break;
				case 5:
					loadWorld = LevelSelectMotor.LoadWorld.MainGame_Pack5;
					break;
				case 6:
					loadWorld = LevelSelectMotor.LoadWorld.MainGame_Pack6;
					break;
			}
			gameType = LevelSelectMotor.GameType.MainGame;
		}
		
		if(PlayerPrefs.GetString("LevelType") == "Seasonal")
		{
			loadWorld = LevelSelectMotor.LoadWorld.Seasonal_Christmas2016;
			gameType = LevelSelectMotor.GameType.Seasonal;
		}
	}
	
	
	void LoadGame()
	{
		// The blank world is the fallback when loadWorld matches none of the checks below; a match
		// replaces the reference with the chosen world's instance.
		GameObject loaded_world = Instantiate(worlds.Blank, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		
		if(loadWorld == LevelSelectMotor.LoadWorld.MainGame_Pack1)
		{
			loaded_world = Instantiate(worlds.MainGame_Pack1, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		if(loadWorld == LevelSelectMotor.LoadWorld.MainGame_Pack2)
		{
			loaded_world = Instantiate(worlds.MainGame_Pack2, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		if(loadWorld == LevelSelectMotor.LoadWorld.MainGame_Pack3)
		{
			loaded_world = Instantiate(worlds.MainGame_Pack3, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		if(loadWorld == LevelSelectMotor.LoadWorld.MainGame_Pack4)
		{
			loaded_world = Instantiate(worlds.MainGame_Pack4, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		if(loadWorld == LevelSelectMotor.LoadWorld.MainGame_Pack5)
		{
			loaded_world = Instantiate(worlds.MainGame_Pack5, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		if(loadWorld == LevelSelectMotor.LoadWorld.MainGame_Pack6)
		{
			loaded_world = Instantiate(worlds.MainGame_Pack6, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		if(loadWorld == LevelSelectMotor.LoadWorld.Seasonal_Christmas2016)
		{
			loaded_world = Instantiate(worlds.Seasonal_Christmas2016, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		}
		
		// The motor receives the same loadWorld value as its camMode.
		motor.currentWorld = loaded_world;
		motor.camMode = loadWorld;
		motor.gameType = gameType;		
	}
	
	void SetupMotor()
	{
		motor.Init();
	}
	
	void RunMotor()
	{
		motor.AllowRun();
	}
}
