/*
 * Shows or hides the help overlay and both info panels together, using GameObject.active.
 */
using UnityEngine;

public class Editor_Helper : MonoBehaviour {

	public GameObject HelpOverlay;
	public GameObject RightInfo;
	public GameObject LeftInfo;
	
	public void Activate()
	{
		HelpOverlay.active = true;
		RightInfo.active = true;
		LeftInfo.active = true;
	}
	
	public void Deactivate()
	{
		HelpOverlay.active = false;
		RightInfo.active = false;
		LeftInfo.active = false;
	}
}
