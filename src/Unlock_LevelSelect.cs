/*
 * Runs on level-select start and finds main-game packs whose final level has a win key but no
 * unlock announcement yet. For each one it records the unlock in PlayerPrefs and queues an
 * announcement key. Update then feeds the queue one key at a time to an Unlock_Handler on a
 * spawned unlock camera. It advances on a click, key or touch once the handler's allowNext is
 * true, and after the last entry sends "OFF" and calls EndAnimation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;


public class Unlock_LevelSelect : MonoBehaviour {

	public GameObject UnlockCam;
	private bool playAnim;
	private bool allowCheck;
	private bool allowInput;
	private bool allowOn;

	private Unlock_Handler handler;

	private int animIndex;
	/// <summary>
	/// Starting at -1, different from animIndex's 0, makes the first eligible Update send entry 0.
	/// </summary>
	private int lastAnimIndex = -1;
	private List<string> animationList = new List<string>();

	void Start () 
	{
		LevelSelectMotor motor = GetComponent<LevelSelectMotor>();
		// Pack i's level dictionary sits at index i - 1.
		Dictionary<string,Vector2>[] packs = { motor.CamPos_MainGame_Pack1, motor.CamPos_MainGame_Pack2, motor.CamPos_MainGame_Pack3, motor.CamPos_MainGame_Pack4, motor.CamPos_MainGame_Pack5 };
		for (int i = 1; i <= 5; i++)
		{
			// A pack counts as finished once its level 20 win key exists; the AU key stops it from
			// being announced twice. The next pack is unlocked too.
			if (PlayerPrefs.HasKey("W_MainGame_Level" + i + "_20") && !PlayerPrefs.HasKey("AU_MainGame_" + i))
			{
				PlayerPrefs.SetInt("AU_MainGame_" + i,1);
				PlayerPrefs.SetInt("U_MainGame_" + (i + 1),1);
				// W_MainGame_i becomes 2 only if every level in the pack has a W_ value of 3,
				// otherwise 1; e.g. a single level at 2 gives 1.
				PlayerPrefs.SetInt("W_MainGame_" + i, packs[i - 1].Keys.All(k => PlayerPrefs.GetInt("W_" + k) == 3) ? 2 : 1);
				animationList.Add("AU_MainGame_" + i);
			}
		}
		// Pack 6 ends at level 25 and unlocks no further pack.
		if (PlayerPrefs.HasKey("W_MainGame_Level6_25") && !PlayerPrefs.HasKey("AU_MainGame_6"))
		{
			PlayerPrefs.SetInt("AU_MainGame_6",1);
			animationList.Add("AU_MainGame_6");
		}

		playAnim = animationList.Count > 0;

		if (playAnim)
		{
			// Level-select raycasts and cutscenes stay paused while announcements are pending.
			GetComponent<LevelSelect_RaySense>().unlockAllow = false;
			GetComponent<LevelSelectMotor>().pauseCutscene = true;
		}

		GameObject unlockCam = Instantiate(UnlockCam,new Vector3(0f,0f,0f),Quaternion.identity) as GameObject;
		handler = unlockCam.GetComponent<Unlock_Handler>();
		StartCoroutine(TurnOn());
		allowCheck = true;
	}

	IEnumerator TurnOn ()
	{
		// No popup opens until 1.5 s after start.
		yield return new WaitForSeconds(1.5f);
		allowOn = true;
	}	

	void Update () 
	{

		if (allowCheck)
		{
			if (playAnim && allowOn)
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


				if (handler.allowNext)
				{
					if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
					{
						if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetButtonDown("A_1"))
						{
							// animIndex may reach animationList.Count, which makes the next Update
							// send "OFF". Clearing allowInput and allowNext limits each tap or key
							// to one step, even with several touches in a frame.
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

				// allowInput starts false, so this both arms input on the first frame and re-arms
				// it after each popup finishes opening.
				if (handler.allowNext && !allowInput)
				{
					allowInput = true;
				}


			}
		}
	}


	void EndAnimation ()
	{
		// If the last queued key is a main-game unlock, this leaves through LevelSelect_Load.Exit;
		// otherwise it restores raycasts and cutscenes.
		if (animationList[animationList.Count-1].Contains("AU_MainGame_"))
		{
			GetComponent<LevelSelect_Load>().Exit();
		} else {
			GetComponent<LevelSelect_RaySense>().unlockAllow = true;
			GetComponent<LevelSelectMotor>().pauseCutscene = false;
		}
	}
}
