/*
 * Runs the transitions that open and leave the world-select scene. Awake, Exit and RunLoad each
 * create a new copy of the Loader prefab under the camera, fill in its Loader_Motor settings and
 * call Run. Exit names the "MainMenu" scene. Editor and Load store a scene name in loadStage,
 * which RunLoad passes on. Exit and RunLoad also call ambience.End before starting the loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class WorldSelect_Load : MonoBehaviour {

	public Transform cam;
    public GameObject Loader;
	public AnimationCurve curveLoad;
	public AnimationCurve curveExit;
	public AnimationCurve curveStart;
	public MainMenu_Ambience ambience;

	public float speedLoad;
	public float speedExit;
	public float speedStart;
	
	//Scene Name
	public string loadStage;

    void Awake()
	{
		//Faded Object Spawn
		GameObject Loading = Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity);
		// Assigning parent keeps the world position, so localPosition is zeroed next to centre the
		// loader on the camera.
		Loading.transform.parent = cam.transform;
		Loading.transform.localPosition = Vector3.zero;
		
		Loader_Motor loadScript = Loading.GetComponent<Loader_Motor>();

		// With isLoading false and no loadLevel set, this opening transition names no scene,
		// unlike Exit and RunLoad.
		loadScript.isLoading = false;	
		loadScript.speed = speedStart;
		loadScript.scaleFunction = Loader_Motor.Function.Turn_Off;
		loadScript.scaleMode = Loader_Motor.Mode.Simple_Left;
		loadScript.UseBehind = false;
		
		loadScript.animMode = Loader_Motor.AnimMode.Custom;				
		loadScript.animCurve = curveStart;
		
		loadScript.Run();
	}
	
	public IEnumerator Exit()
	{
		// The exit loader appears only after 0.1 seconds of scaled game time.
		yield return new WaitForSeconds(0.1f);
		
		//Faded Object Spawn
		GameObject Loading = Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity);
		Loading.transform.parent = cam.transform;
		Loading.transform.localPosition = Vector3.zero;
		
		Loader_Motor loadScript = Loading.GetComponent<Loader_Motor>();

		loadScript.isLoading = true;
		loadScript.loadLevel = "MainMenu";	
		loadScript.speed = speedExit;
		loadScript.scaleFunction = Loader_Motor.Function.Turn_On;
		loadScript.scaleMode = Loader_Motor.Mode.Simple_Right;
		loadScript.UseBehind = true;
		loadScript.BehindCol = Color.red;
		
		loadScript.animMode = Loader_Motor.AnimMode.Custom;				
		loadScript.animCurve = curveExit;	

		ambience.End();
		
		loadScript.Run();
	}
	
	public void Editor()
	{
		loadStage = "EditorMenu";
		RunLoad();
	}

	public void Load()
	{
		loadStage = "LevelSelect";
		RunLoad();
	}
	
	/// <summary>
	/// Each call spawns a separate loader that reads loadStage as it is at that moment.
	/// </summary>
	void RunLoad()
	{
		//Faded Object Spawn
		GameObject Loading = Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity);
		Loading.transform.parent = cam.transform;
		Loading.transform.localPosition = Vector3.zero;
		
		Loader_Motor loadScript = Loading.GetComponent<Loader_Motor>();

		loadScript.isLoading = true;
		loadScript.loadLevel = loadStage;	
		loadScript.speed = speedLoad;
		loadScript.scaleFunction = Loader_Motor.Function.Turn_On;
		loadScript.scaleMode = Loader_Motor.Mode.Simple_Right;
		loadScript.UseBehind = false;
		
		loadScript.animMode = Loader_Motor.AnimMode.Custom;				
		loadScript.animCurve = curveLoad;
		
		ambience.End();
		
		loadScript.Run();
	}
}
