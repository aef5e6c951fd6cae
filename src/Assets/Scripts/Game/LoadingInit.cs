/*
 * On start, initialises the Timelord on the same object and spawns a loader parented to the camera
 * at its local origin. The loader is configured to turn off with a simple left scale and the
 * custom animation curve, then run. The component then removes itself.
 */
using UnityEngine;

public class LoadingInit : MonoBehaviour {
	public Transform cam;
	public GameObject Loader;
	public AnimationCurve curveLoad;
	public float speedLoad;

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<Timelord>().Init();
		GameObject loader = (GameObject)Instantiate(Loader, new Vector3(0f, 0f, 0f), Quaternion.identity);
		loader.transform.SetParent(cam);
		loader.transform.localPosition = Vector3.zero;
		loader.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		Loader_Motor loadScript = loader.GetComponent<Loader_Motor>();
		loadScript.isLoading = false;
		loadScript.speed = speedLoad;
		loadScript.scaleFunction = Loader_Motor.Function.Turn_Off;
		loadScript.scaleMode = Loader_Motor.Mode.Simple_Left;
		loadScript.UseBehind = false;
		//Animation Behaviour
		loadScript.animMode = Loader_Motor.AnimMode.Custom;
		loadScript.animCurve = curveLoad;
		loadScript.Run();

		// Removing the component keeps Start from running this setup again.
		Destroy(this.gameObject.GetComponent<LoadingInit>());
	}
}
