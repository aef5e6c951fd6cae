/*
 * Starts the animated transitions out of level select. Both paths spawn the Loader prefab, parent
 * it to cam at local zero and fill in its Loader_Motor fields. They then fade the ambience and
 * only then call Run, because Run reads those fields when it starts. Exit waits 0.1 seconds and
 * heads for WorldSelect with a red backing. Load records the chosen level and mode in PlayerPrefs
 * and heads for GameScene with no backing.
 */
using UnityEngine;
using System.Collections;

public class LevelSelect_Load : MonoBehaviour
{
public Transform cam;
public GameObject Loader;
public AnimationCurve curveLoad;
public AnimationCurve curveExit;
public MainMenu_Ambience ambience;
public float speedLoad;
public float speedExit;
public RandomMod randomMod;
	
	public void Exit ()
	{
        StartCoroutine(DelayExit());
	}

    IEnumerator DelayExit()
    {
        yield return new WaitForSeconds(0.1f);

        GameObject loader = Instantiate(Loader, new Vector3(0,0,0), Quaternion.identity) as GameObject;
        loader.transform.SetParent(cam);
        loader.transform.localPosition = Vector3.zero;
        Loader_Motor loaderScript = loader.GetComponent<Loader_Motor>();
        loaderScript.isLoading = true;
        loaderScript.loadLevel = "WorldSelect";
        loaderScript.speed = speedExit;
        loaderScript.scaleFunction = Loader_Motor.Function.Turn_On;
        loaderScript.scaleMode = Loader_Motor.Mode.Simple_Right;
        loaderScript.UseBehind = true;
        loaderScript.BehindCol = Color.red;
        loaderScript.animMode = Loader_Motor.AnimMode.Custom;
        loaderScript.animCurve = curveExit;

        ambience.End();
        loaderScript.Run();
    }
	
	public void Load (string levelName, string levelMode)
	{
        // The loader only receives the scene name GameScene, so the chosen level and mode are
        // passed on through these two PlayerPrefs keys; Save writes them to disk before the
        // transition starts.
        PlayerPrefs.SetString("LevelLoad", levelName);
        PlayerPrefs.SetString("LevelType", levelMode);
        PlayerPrefs.Save();
        Load();
	}

    public void Load()
    {
        // A missing RandomMod key reads as 0 here, so randomMod.RunRandom is skipped unless the
        // setting is exactly 1.
        if (PlayerPrefs.GetInt("RandomMod") == 1)
        {
            randomMod.RunRandom();
        }
        GameObject loader = Instantiate(Loader, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        loader.transform.SetParent(cam);
        loader.transform.localPosition = Vector3.zero;
        Loader_Motor loaderScript = loader.GetComponent<Loader_Motor>();
        loaderScript.isLoading = true;
        loaderScript.loadLevel = "GameScene";
        loaderScript.speed = speedLoad;
        loaderScript.scaleFunction = Loader_Motor.Function.Turn_On;
        loaderScript.scaleMode = Loader_Motor.Mode.Simple_Right;
        loaderScript.UseBehind = false;
        loaderScript.animMode = Loader_Motor.AnimMode.Custom;
        loaderScript.animCurve = curveLoad;

        ambience.End();
        loaderScript.Run();
    }
}
