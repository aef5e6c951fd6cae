/*
 * Sets up the main menu's sound and purchase state on MainMenu_RaySense at start, and in Debug
 * deploys draws an Editor button that opens EditorMenu.
 */
using UnityEngine;

public class MainMenu_Init : MonoBehaviour
{

public MainMenu_RaySense raySense;

	void Start()
	{
	  Debug.Log ("TASK: < do all sounds >");
      Debug.Log("TASK: < fix main menu slow load bug >");
	 
	 raySense.RefreshSound();
	  
	  // V_Deploy is written by MainLoad_V; purchased_editor is set before RefreshPurchases runs.
	  if(PlayerPrefs.GetString("V_Deploy") == "Debug")
		{
		  raySense.purchased_editor = true;
		}

     
     raySense.RefreshPurchases("All");
	
	}
	
	void OnGUI()
	{
	
	if(PlayerPrefs.GetString("V_Deploy") == "Debug")
	{	
	if (GUI.Button(new Rect(0,0,80,80), "Editor"))
      {
         Application.LoadLevel("EditorMenu");
      }	
    }
		
	}
}
