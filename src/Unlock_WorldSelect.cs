/*
 * Checks world-select progress in PlayerPrefs and queues unlock announcements. RunCheck compares
 * win keys with keys marking wins that were already handled, grants mods from randomMod.modList
 * and colour and decal sets, and queues a key for each unlock. RunCheck must be started from
 * outside this class, because allowCheck stays false, and Update does nothing, until RunCheck
 * finishes. Update then plays the queue through an Unlock_Handler much as in level select. Here
 * only input waits for allowOn, and EndAnimation just re-enables world-select raycasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Unlock_WorldSelect : MonoBehaviour {
	public GameObject UnlockCam;
	public RandomMod randomMod;
	
	private bool playAnim;
	private bool allowCheck;
	private bool allowInput;
	private bool allowOn;
	
	private Unlock_Handler handler;
	
	private int animIndex;
	private int lastAnimIndex = -1;
	private List<string> animationList = new List<string>();
	private bool randomSelected;
	private string[] modList;
	
	void Start () {
		// RunCheck reads modList entries 0 to 5, so the list needs at least six items.
		modList = randomMod.modList;
	}

	public IEnumerator RunCheck () {
		randomSelected = true;
		yield return new WaitForSeconds(.1f);

		// The UAW key marks a win as handled, so a later RunCheck neither grants nor announces it
		// again. The order of Adds is the order the popups play; e.g. the first Bas1 win queues a
		// mod, then colour set 1, then decal set 1.
		if (PlayerPrefs.HasKey("W_MainGame_Bas1_D") && !PlayerPrefs.HasKey("UAW_MainGame_Bas1_D"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_Bas1_D", 1);
			PlayerPrefs.SetInt(modList[0],1);
			// Prefixing "A" to the granted key gives the announcement key, the same pattern as
			// U_Colour_Set1 and AU_Colour_Set1 below.
			animationList.Add("A"+modList[0]);
			PlayerPrefs.SetInt("U_Colour_Set1", 1);
			PlayerPrefs.SetInt("U_Decal_Set1", 1);
			animationList.Add("AU_Colour_Set1");
			animationList.Add("AU_Decal_Set1");
		}
		if (PlayerPrefs.HasKey("W_MainGame_Bas2_B") && !PlayerPrefs.HasKey("UAW_MainGame_Bas2_B"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_Bas2_B", 1);
			PlayerPrefs.SetInt("U_Colour_Set2", 1);
			PlayerPrefs.SetInt("U_Decal_Set2", 1);
			animationList.Add("AU_Colour_Set2");
			animationList.Add("AU_Decal_Set2");
		}
		if (PlayerPrefs.HasKey("W_MainGame_Bas3_A") && !PlayerPrefs.HasKey("UAW_MainGame_Bas3_A"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_Bas3_A", 1);
			PlayerPrefs.SetInt("U_Colour_Set3", 1);
			PlayerPrefs.SetInt("U_Decal_Set3", 1);
			animationList.Add("AU_Colour_Set3");
			animationList.Add("AU_Decal_Set3");
		}

		Debug.Log("do tutorial win level here");

		if (PlayerPrefs.HasKey("W_MainGame_Bas4_???????????") && !PlayerPrefs.HasKey("UAW_MainGame_Bas4_???????????"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_Bas4_???????????", 1);
			PlayerPrefs.SetInt("U_Colour_Set4", 1);
			PlayerPrefs.SetInt("U_Decal_Set4", 1);
			animationList.Add("AU_Colour_Set4");
			animationList.Add("AU_Decal_Set4");
		}

		Debug.Log("do tutorial win level here");

		if (PlayerPrefs.HasKey("W_MainGame_Bas5_?????????") && !PlayerPrefs.HasKey("UAW_MainGame_Bas5_?????????"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_Bas5_?????????", 1);
			PlayerPrefs.SetInt("U_Colour_Set5", 1);
			PlayerPrefs.SetInt("U_Decal_Set5", 1);
			animationList.Add("AU_Colour_Set5");
			animationList.Add("AU_Decal_Set5");
		}

		Debug.Log("do tutorial win level here");

		if (PlayerPrefs.HasKey("W_MainGame_Bas6_???????") && !PlayerPrefs.HasKey("UAW_MainGame_Bas6_???????"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_Bas6_???????", 1);
			PlayerPrefs.SetInt("U_Colour_Set6", 1);
			PlayerPrefs.SetInt("U_Decal_Set6", 1);
			animationList.Add("AU_Colour_Set6");
			animationList.Add("AU_Decal_Set6");
		}
		
		// Any stored W_MainGame_N value counts as a win here. Only packs 2 and 3 grant a mod,
		// modList[2] and modList[4].
		if (PlayerPrefs.HasKey("W_MainGame_1") && !PlayerPrefs.HasKey("UAW_MainGame_1"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_1", 1);
		}
		if (PlayerPrefs.HasKey("W_MainGame_2") && !PlayerPrefs.HasKey("UAW_MainGame_2"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_2", 1);
			PlayerPrefs.SetInt(modList[2],1);
			animationList.Add("A"+modList[2]);
		}
		if (PlayerPrefs.HasKey("W_MainGame_3") && !PlayerPrefs.HasKey("UAW_MainGame_3"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_3", 1);
			PlayerPrefs.SetInt(modList[4],1);
			animationList.Add("A"+modList[4]);
		}
		if (PlayerPrefs.HasKey("W_MainGame_4") && !PlayerPrefs.HasKey("UAW_MainGame_4"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_4", 1);
		}
		if (PlayerPrefs.HasKey("W_MainGame_5") && !PlayerPrefs.HasKey("UAW_MainGame_5"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_5", 1);
		}
		if (PlayerPrefs.HasKey("W_MainGame_6") && !PlayerPrefs.HasKey("UAW_MainGame_6"))
		{
			PlayerPrefs.SetInt("UAW_MainGame_6", 1);
		}

		// A value of 2, which level select writes when every level in the pack scored 3, grants
		// modList[1], [3] or [5]. These rewards use separate UAG keys, so the win reward and this
		// reward are tracked independently.
		if (PlayerPrefs.GetInt("W_MainGame_1") == 2 && !PlayerPrefs.HasKey("UAG_MainGame_1"))
		{
			PlayerPrefs.SetInt("UAG_MainGame_1", 1);
			PlayerPrefs.SetInt(modList[1],1);
			animationList.Add("A"+modList[1]);
		}
		if (PlayerPrefs.GetInt("W_MainGame_2") == 2 && !PlayerPrefs.HasKey("UAG_MainGame_2"))
		{
			PlayerPrefs.SetInt("UAG_MainGame_2", 1);
			PlayerPrefs.SetInt(modList[3],1);
			animationList.Add("A"+modList[3]);
		}
		if (PlayerPrefs.GetInt("W_MainGame_3") == 2 && !PlayerPrefs.HasKey("UAG_MainGame_3"))
		{
			PlayerPrefs.SetInt("UAG_MainGame_3", 1);
			PlayerPrefs.SetInt(modList[5],1);
			animationList.Add("A"+modList[5]);
		}
		
		playAnim = animationList.Count > 0;
		
		if (playAnim)
		{
			// World-select raycasts stay off until EndAnimation.
			GetComponent<WorldSelect_RaySense>().unlockAllow = false;
		}
		
		GameObject unlockCam = Instantiate(UnlockCam,new Vector3(0f,0f,0f),Quaternion.identity) as GameObject;
		handler = unlockCam.GetComponent<Unlock_Handler>();
		StartCoroutine(TurnOn());
		allowCheck = true;
	}

	IEnumerator TurnOn ()
	{
		yield return new WaitForSeconds(1f);
		allowOn = true;
	}	
	
	void Update () {

		if (allowCheck)
		{
			// The first key is sent as soon as RunCheck ends, so the first popup opens at once;
			// only taps wait for allowOn, one second later.
			if (playAnim)
			{
				if (animIndex != lastAnimIndex)
				{
					lastAnimIndex = animIndex;
					if (animationList.Count > animIndex)
					{
						handler.ChangeAnim(animationList[animIndex]);
					} else {
						handler.ChangeAnim("OFF");
						EndAnimation();
					}
				}
				
				
				if (handler.allowNext && allowOn)
				{
					if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
					{
						if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetButtonDown("A_1"))
						{
							// As in level select, one press advances at most one entry and then
							// waits for the handler to set allowNext again.
							if (animIndex < animationList.Count && allowInput)
							{
								animIndex++;
								allowInput = false;
								handler.allowNext = false;
							}
						}
					}
					if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
					{
						foreach(Touch touch in Input.touches) 
						{
							if(touch.phase == TouchPhase.Began)
							{
								if (animIndex < animationList.Count && allowInput)
								{
									animIndex++;
									allowInput = false;
									handler.allowNext = false;
								}
							}
						}
					}
				}
				
				if (handler.allowNext && !allowInput)
				{
					allowInput = true;
				}
				
				
			}
		}
	}
	
	
	void EndAnimation ()
	{
		GetComponent<WorldSelect_RaySense>().unlockAllow = true;
	}
}
