/*
 * When the CreditsDone flag is set, deletes it so this runs once, spawns the unlock camera, shows
 * the credits panel for the stored version number for five seconds, then sends "OFF".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Unlock_MainMenu : MonoBehaviour {
	public GameObject UnlockCam;

	private Unlock_Handler handler;
	private float versionNum;	
	
	void Start () 
	{
		versionNum = PlayerPrefs.GetFloat("VersionNumber");

		if (PlayerPrefs.HasKey("CreditsDone")) 
		{ PlayerPrefs.DeleteKey("CreditsDone"); StartCoroutine(RunAnim()); }
	}

	private IEnumerator RunAnim()
	{
		GameObject unlockCam = Instantiate(UnlockCam,new Vector3(0f,0f,0f),Quaternion.identity) as GameObject;
		handler = unlockCam.GetComponent<Unlock_Handler>();
		handler.ChangeAnim("Credits_v" + versionNum);
		
		yield return new WaitForSeconds(5f);
		
		handler.ChangeAnim("OFF");
		
	}
}
