/*
 * Reads the mouse on Windows and macOS, or touches on iOS and Android, and each frame casts a 2D
 * ray at the pointer to find menu buttons tagged GUIPolyUpdate. A release that began as a tap sets
 * rayState, which makes the button under the pointer act. Otherwise, while hoverAllow holds, the
 * button plays a hover sound and haptic pulse and gets a tint and a pressed offset. Hover changes
 * are recorded in the Return dictionaries and undone at the start of the next Update, so they
 * persist only while the pointer stays on the button. Actions start ButtonPress, which animates
 * the button and then calls MainMenu_Load.Load, ResetAll or RefreshPurchases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu_RaySense : MonoBehaviour 
{
	public MainMenu_Load sceneLoad;
	public SoundGen sounder;
	public MainMenu_Ambience ambience;

	private bool rayState;
	private Vector3 ray;
	private RaycastHit2D hit;
	private GameObject hitObj;
		
	private Vector3 touchPos;
	private Vector3 touchPosCurrent;		
	private bool tap;
	private bool hoverPress;

	/// <summary>
	/// Cleared when a scene-changing action starts, which stops all further raycasting by this
	/// component.
	/// </summary>
	private bool allow = true;
	private bool hoverAllow = true;

	public bool purchased_editor;

	/// <summary>
	/// Reset takes two presses: the first shows the confirm graphic, and the second wipes
	/// preferences and reloads.
	/// </summary>
	public bool reset_accept = false;

	public GameObject editorText;
	public GameObject editorText_B;
	public GameObject editorBack;
	public GameObject refreshButton;
	public GameObject quitButton;

	public GameObject soundWaves_On;
	public GameObject soundWaves_Off;

	public GameObject resetConfirm;
	public GameObject resetSkull;

	public bool sound_on = true;

	public GameObject doorClosed;
	public GameObject doorOpen;

	/// <summary>
	/// Written at the start of each ButtonPress call, so overlapping coroutines read whichever
	/// values were set last.
	/// </summary>
	AnimationCurve bBounce;
	float bBounceSpeed;

	public AnimationCurve buttonBounce;
	public float buttonBounceSpeed;



	/// <summary>
	/// Each dictionary maps an object to the value it must get back next frame. Hover code re-adds
	/// the entry every frame while the pointer stays on the button.
	/// </summary>
	public Dictionary<GameObject, Color> ReturnFontCol = new Dictionary<GameObject, Color>();
	public Dictionary<GameObject, Color> ReturnCol = new Dictionary<GameObject, Color>();
	public Dictionary<GameObject, Vector3> ReturnPos = new Dictionary<GameObject, Vector3>();

	string sfx_hover;

	void Update()
	{
		if (ReturnPos.Count > 0)
		{
			// The keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			List<GameObject> toReturnPos = new List<GameObject> (ReturnPos.Keys);

			foreach (GameObject returnObj in toReturnPos)
			{
				returnObj.transform.localPosition = ReturnPos[returnObj];
				ReturnPos.Remove(returnObj);          
			}		
		}

		if (ReturnFontCol.Count > 0)
		{
			List<GameObject> toReturn = new List<GameObject> (ReturnFontCol.Keys);

			foreach (GameObject returnObj in toReturn)
			{
				returnObj.GetComponent<TextMesh>().color = ReturnFontCol[returnObj];
				ReturnFontCol.Remove(returnObj);          
			}		
		}

		if (ReturnCol.Count > 0)
		{
			List<GameObject> toReturnCol = new List<GameObject> (ReturnCol.Keys);

			foreach (GameObject returnObj in toReturnCol)
			{
				returnObj.GetComponent<MeshRenderer>().material.color = ReturnCol[returnObj];
				ReturnCol.Remove(returnObj);          
			}		
		}

		

		// On desktop, tap is set on press and cleared only on release, so any press followed by a
		// release counts as an activation.
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{

			if (Input.GetMouseButtonDown(0))
			{
				touchPos = Input.mousePosition;
				tap = true;
				hoverPress = true;
				rayState = false;
			}

			if (Input.GetMouseButton(0))
			{
				touchPosCurrent = Input.mousePosition;

			}
			else
			{
				// On the release frame GetMouseButton is already false, so rayState is cleared
				// here and set again by the block below. It therefore lasts exactly one frame
				// unless a handler clears it sooner.
				rayState = false;
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				if (tap)
				{
					rayState = true;
				}
				else
				{
					rayState = false;
				}
				tap = false;
				hoverAllow = true;
				hoverPress = false;

			}
			
		}

		// Unlike the mouse branch, nothing here clears rayState on later frames. It stays set
		// until a button handler consumes it or the next touch begins.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began)
				{
					touchPos = touch.position;
					touchPosCurrent = touch.position;
					hoverPress = true;
					hoverAllow = true;
					tap = true;
					rayState = false;
				}

				if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					touchPosCurrent = touch.position;
				}

				if(touch.phase == TouchPhase.Ended)
				{
					if (tap)
					{
						rayState = true;
					}
					else
					{
						rayState = false;
					}			
				}

			}
		}

		if (allow)
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor
				|| Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				// The last tracked touch position is used, so after lifting the ray stays where
				// the finger left the screen.
				ray = Camera.main.ScreenToWorldPoint(touchPosCurrent);
			}
	

			// A zero direction makes the cast report the collider lying under the point.
			hit = Physics2D.Raycast(ray, Vector2.zero);
			if(hit)
			{
				hitObj = hit.transform.gameObject;
				if (hitObj.tag == "GUIPolyUpdate")
				{
					if (hitObj.name == "Button_Play")
					{
						if (rayState)
						{
							allow = false;
							StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Play", 1));

							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 0);
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
							
							rayState = false;
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if (grandchild.name == "Text")
										{
											ReturnFontCol.Add(grandchild.gameObject, grandchild.GetComponent<TextMesh>().color);
											grandchild.GetComponent<TextMesh>().color = Color.green;
											// The text moves a third of the pointer's distance
											// from the anchor. With hit.point.x = 0.32, x becomes
											// (0.32 + 2.68) / 3 − 2.68 = −1.68.
											grandchild.position = new Vector3((hit.point.x + 2.68f)/3f - 2.68f, ((hit.point.y - 48.7f)/3f + 48.7f), 114.26f);

										}
									}

									if (hoverPress)
									{
										// Front's rest position is stored for restoring next
										// frame. The pressed offset applies only while the button
										// or finger is held.
										ReturnPos.Add(child.gameObject, new Vector3(-1.4f, 1.4f, -1));
										child.localPosition = new Vector3(0f, 0f, -1f);
									}
								}
							}
						}
					}

					if (hitObj.name == "Button_Continue")
					{
						if (rayState)
						{
							allow = false;
							StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Continue", 1));

							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 0);

							rayState = false;
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if (grandchild.name == "Text")
										{
											ReturnFontCol.Add(grandchild.gameObject, grandchild.GetComponent<TextMesh>().color);
											grandchild.GetComponent<TextMesh>().color = Color.yellow;
											// Here the pointer is followed at one fifth. With
											// hit.point.y = −23.27, y becomes (−23.27 + 28.27) / 5
											// − 28.27 = −27.27.
											grandchild.position = new Vector3(((hit.point.x - 1.57f)/5f + 1.5f), (hit.point.y + 28.27f)/5f - 28.27f, 114.26f);

										}
									}

									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-1.4f, 1.4f, -1));
										child.localPosition = new Vector3(-0.3f, 0.3f, -1f);
									}
								}
							}
						}
					}

					if (hitObj.name == "Button_Reset")
					{

						if (rayState)
						{
						
							// The first press uses bounce mode 0 with mode "Reset", which
							// ButtonPress passes to nothing afterwards, and allow stays true so
							// the menu remains usable. The second press clears allow and sends
							// Reset_Next.
							if (!reset_accept)
							{
								reset_accept = true;
								resetConfirm.active = true;
								resetSkull.active = false;

								StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Reset", 0));

								sounder.Play(SoundGen.SoundMode.MainMenu_Press, 1);

								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);

							}

							else
							{
								allow = false;
								reset_accept = false;
								StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Reset_Next", 1));
								sounder.Play(SoundGen.SoundMode.MainMenu_Press, 1);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);

							}

							rayState = false;
							hoverPress = false;
						
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										// The skull symbol is tinted only before confirmation, and
										// the confirm text only after it.
										if (grandchild.name == "Skull" && reset_accept == false)
										{
											foreach (Transform grandchild2 in grandchild)
											{
												if (grandchild2.name == "Symbol")
												{
													ReturnCol.Add(grandchild2.gameObject, grandchild2.GetComponent<MeshRenderer>().material.color);
													grandchild2.GetComponent<MeshRenderer>().material.color = Color.red;

												}
											}
										}

										if (grandchild.name == "Confirm" && reset_accept == true)
										{
											foreach (Transform grandchild2 in grandchild)
											{
												if (grandchild2.name == "Text")
												{
													ReturnFontCol.Add(grandchild2.gameObject, grandchild2.GetComponent<TextMesh>().color);
													grandchild2.GetComponent<TextMesh>().color = Color.red;

												}
											}
										
										}
									}

									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-2f, 2.1f, -1f));
										child.localPosition = new Vector3(-0.3f, 0.9f, -1f);
									}
								}
							}
						}

					}

					if (hitObj.name == "Button_Sound")
					{
						if (rayState)
						{
							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 1);
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							// Sound toggling changes no scene, so allow is left set.
							ToggleSound();

							rayState = false;
							hoverPress = false;
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if (grandchild.name == "Symbol")
										{
											ReturnCol.Add(grandchild.gameObject, grandchild.GetComponent<MeshRenderer>().material.color);
											grandchild.GetComponent<MeshRenderer>().material.color = Color.white;
										}
									}

									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-2.4f, 1.9f, -1f));
										child.localPosition = new Vector3(-0.5f, 0.6f, -1f);
									}
								}
							}
						}
					}

					if (hitObj.name == "Button_Refresh")
					{
						if (rayState)
						{
							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 1);
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
							// "All" only changes the UI when the editor is already purchased.
							RefreshPurchases("All");

							rayState = false;
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if (grandchild.name == "Symbol" || grandchild.name == "Symbol2")
										{
											ReturnCol.Add(grandchild.gameObject, grandchild.GetComponent<MeshRenderer>().material.color);
											grandchild.GetComponent<MeshRenderer>().material.color = Color.white;
										}
									}
									
									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-2f, 2.1f, -1f));
										child.localPosition = new Vector3(-0.5f, 1.2f, -1f);
									}
								}
							}
						}
					}

					if (hitObj.name == "Button_Quit")
					{
						if (rayState)
						{
							allow = false;

							// The door graphics are swapped at once, before the bounce animation
							// starts.
							doorClosed.active = false;
							doorOpen.active = true;

							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 1);
							StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Quit", 1));
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);

							rayState = false;
							hoverPress = false;
							hoverAllow = false;

						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if (grandchild.name == "Closed")
										{
											foreach (Transform grandchild2 in grandchild)
											{
												if(grandchild2.name == "DoorBase")
												{
													ReturnCol.Add(grandchild2.gameObject, grandchild2.GetComponent<MeshRenderer>().material.color);
													grandchild2.GetComponent<MeshRenderer>().material.color = Color.red;
												}
											}
										}
									}

									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-2f, 2.1f, -1f));
										child.localPosition = new Vector3(-0.6f, 1.1f, -1f);
									}
								}
							}
						}

					}

					if (hitObj.name == "Button_Credits")
					{
						if (rayState)
						{
							allow = false;

							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 1);
							StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Credits", 1));
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);

							rayState = false;
							hoverPress = false;
							hoverAllow = false;
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if (grandchild.name == "Text")
										{

											ReturnFontCol.Add(grandchild.gameObject, grandchild.GetComponent<TextMesh>().color);
											grandchild.GetComponent<TextMesh>().color = Color.white;

										}
									}

									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-1.4f, 1.3f, -1f));
										child.localPosition = new Vector3(0.5f, 0.1f, -1f);
									}
								}
							}
						}
					}

					if (hitObj.name == "Button_Editor")
					{
						if (rayState)
						{
							// When the editor is not purchased, "Editor" leads to
							// RefreshPurchases("Editor") after the bounce, not to a scene change,
							// and allow stays true.
							if (purchased_editor)
							{
								StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Editor_Bought", 1));
							}
							else
							{
								StartCoroutine(ButtonPress(hitObj.transform.GetChild(0), "Editor",0));

							}
							sounder.Play(SoundGen.SoundMode.MainMenu_Press, 0);
							iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
							
							rayState = false;
						}

						else if (hoverAllow)
						{
							if (sfx_hover != hitObj.name)
							{
								sfx_hover = hitObj.name;
								sounder.Play(SoundGen.SoundMode.MainMenu_Hover, 0);
								iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
							}

							foreach(Transform child in hitObj.transform)
							{
								if (child.name == "Front")
								{
									foreach (Transform grandchild in child)
									{
										if(grandchild.name == "Text_Bought")
										{
											ReturnFontCol.Add(grandchild.gameObject, grandchild.GetComponent<TextMesh>().color);
											grandchild.GetComponent<TextMesh>().color = Color.cyan;
											grandchild.position = new Vector3(((hit.point.x - 1.04f)/5f + 1.04f), (hit.point.y + 102.67f)/5f - 102.67f, 114.26f);
										}

										if(grandchild.name == "Text")
										{
											ReturnFontCol.Add(grandchild.gameObject, grandchild.GetComponent<TextMesh>().color);
											grandchild.GetComponent<TextMesh>().color = Color.green;

										}
									}

									if (hoverPress)
									{
										ReturnPos.Add(child.gameObject, new Vector3(-1.4f, 1.4f, -1f));
										child.localPosition = new Vector3(-0.2f, 0.2f, -1f);
									}
								}
							}
						}
					}
				}

			}
			else
			{
				// Clearing the name lets the hover sound play again when the pointer re-enters the
				// same button.
				sfx_hover = string.Empty;

			}
		}

		// This check is outside the allow block, so M toggles sound on any platform even after an
		// action has started.
		if (Input.GetKeyDown(KeyCode.M))
		{
			ToggleSound();
			Debug.Log("pressed");
		}
	}

	/// <summary>
	/// Lerps the button's child from (0,0,−1) toward (−4,4,−1) by the curve value at elapsed/speed.
	/// Mode 0 uses a linear curve rising from 0 to 0.4 over 0.1 s. Any other bounceMode reuses the
	/// curve and speed from the previous call.
	/// </summary>
	IEnumerator ButtonPress(Transform hittedObj, string mode, int bounceMode)
	{
		if (bounceMode == 0)
		{
			bBounceSpeed = 0.1f;
			bBounce = AnimationCurve.Linear(0f, 0f, 0.4f, 0.4f);
		}

		if (bounceMode == 1)
		{
			bBounceSpeed = buttonBounceSpeed;
			bBounce = buttonBounce;
		}

		var elapsedTime = 0f;   
		var currentPos = new Vector3(0, 0, -1);
		var newPos = new Vector3(-4, 4, -1);
		while (elapsedTime < bBounceSpeed) 
		{
			var changePos = Vector3.Lerp(currentPos, newPos, bBounce.Evaluate(elapsedTime/ bBounceSpeed));
			hittedObj.localPosition = changePos;
			elapsedTime += Time.deltaTime;  
			yield return null;
			
			// The check runs after the yield, so the action fires once, on the step where elapsed
			// time first reaches the speed, and never before a frame has passed. If bBounceSpeed
			// is zero or negative the loop never runs and no action fires.
			if (elapsedTime >= bBounceSpeed) 
			{
				if (mode == "Reset_Next")
				{
					// Preferences are wiped before Load("Reset_Next"), which reads none of them.
					ResetAll();
				}	
	
				if (mode == "Editor")
				{
					RefreshPurchases("Editor");
				}

				// "Reset" and "Editor" are left out here, so neither changes scene.
				if (mode == "Play" || mode == "Continue" || mode == "Editor_Bought" || mode == "Reset_Next" || mode == "Quit" || mode == "Credits")
				{
					sceneLoad.Load(mode);
				}
			}		
		}		
	}

	/// <summary>
	/// Flips the stored flag and saves it, then RefreshSound reads the flag back, so sound_on
	/// changes only through that read.
	/// </summary>
	void ToggleSound()
	{
		if (sound_on)
		{
			PlayerPrefs.SetInt("Sound_Off", 1);
			PlayerPrefs.SetFloat("Sound_Base", 0f);
		}
		else
		{
			PlayerPrefs.SetInt("Sound_Off", 0);
			PlayerPrefs.SetFloat("Sound_Base", 1f);
		}
		PlayerPrefs.Save();
		RefreshSound();
	}

	/// <summary>
	/// Both branches require a mode of "All" or "Editor". For "Editor", an unpurchased editor goes
	/// on to PurchaseEditor.
	/// </summary>
	public void RefreshPurchases(string mode)
	{
		if (mode == "All" || mode == "Editor")
		{

			if (purchased_editor == true)
			{
				editorText.active = false;
				editorText_B.active = true;
				refreshButton.active = false;
				editorBack.GetComponent<MeshRenderer>().material.color = Color.white;
				quitButton.active = true;
			}
		}

		if (mode == "Editor")
		{
			if (purchased_editor == false)
			{
				PurchaseEditor();
			}
		}
	}

	public void RefreshSound()
	{
		// A missing Sound_Off key reads as 0, so sound defaults to on.
		if (PlayerPrefs.GetInt("Sound_Off") == 1)
		{
			sound_on = false;
			PlayerPrefs.SetFloat("Sound_Base", 0f);
		}
		else
		{
			sound_on = true;
			PlayerPrefs.SetFloat("Sound_Base", 1f);
		}

		ambience.Refresh(sound_on);

		soundWaves_On.active = sound_on;
		soundWaves_Off.active = !sound_on;		
	}

	void PurchaseEditor()
	{
		Debug.Log("do logic to purchase editor");
	}

	/// <summary>
	/// DeleteAll also removes Sound_Off and ContinueFirst, so sound and the tutorial seeding in
	/// MainMenu_Load go back to their defaults.
	/// </summary>
	void ResetAll()
	{
		PlayerPrefs.DeleteAll();
	}
}
