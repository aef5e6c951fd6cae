/*
 * Turns clicks and taps on the world-select screen into actions: picking a world, leaving through
 * the door, toggling the player and world panels, opening the editor, and choosing player colour,
 * decal and modifier. Each Update first undoes the hover effects recorded on the previous frame.
 * It then tells a tap from a drag using the motor's camera velocity, raycasts at the pointer, and
 * dispatches on the hit object's tag and name. rayState marks a tap release. allow goes false once
 * a world or the door is clicked, which stops further ray handling. World clicks start RunHit
 * animations, and their end triggers one scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldSelect_RaySense : MonoBehaviour {
	
	//Scripts
	public WorldSelect_Motor motor;
	public WorldSelect_Load sceneLoad;
	
	public SoundGen sounder;

	/// <summary>
	/// True on the release that ends a tap. Handlers act only then and otherwise apply hover
	/// effects.
	/// </summary>
	bool rayState;
	
	//Unlock Variables
	public bool unlockAllow = true;
	bool allow = true;
	/// <summary>
	/// Once set by a finished RunHit it stays true; nothing here resets it.
	/// </summary>
	bool loading = false;

	float clickSpeed = 0.1f;
	
	public AnimationCurve clickScaleCurve;
	
	Vector3 ray;
	RaycastHit2D hit;
	GameObject hitObj;

	Vector3 touchPos;
	Vector3 touchPosCurrent;

	/// <summary>
	/// tap lasts from press to release unless the camera moves too fast. hoverAllow and hoverPress
	/// gate the highlight and pressed-scale effects.
	/// </summary>
	bool tap = false;
	bool hoverAllow = true;
	bool hoverPress = false;
	
	//Scale Return List
	public Dictionary<GameObject, Vector3> ReturnScale = new Dictionary<GameObject, Vector3>();
	public Dictionary<GameObject, Color> ReturnCol = new Dictionary<GameObject, Color>();
	
	//Door Objs
	public GameObject door_Open;
	public GameObject door_Closed;
	
	//Player Decal Obj
	public MeshRenderer playerDecalRend;
	public TextMesh playerShadow;
	public ColourObj_Select lastSelect_colour;
	public DecalObj_Select lastSelect_decal;
	
	//Player Pointer Objs
	public GameObject Pointer_Player;
	public GameObject Pointer_World;
	public GameObject Pointer_Editor;
	
	//GUI Edit Objs
	public GameObject GUIEditorImage;
	public GameObject GUIEditorWhite;
	
	//GUI Player Objs
	public GameObject GUIPlayer;
	public GameObject GUIWorldWhite;
	public GameObject GUIPlayerWhite;
	
	//GUI World Objs
	public GameObject GUIWorld;
	
	//GUI Menu Objs
	public GameObject GUIPlayerMenu;
	public GameObject GUIWorldMenu;
	
	//GUI State
	int GUIState = 0;
	
	bool soundOn;

	// Use this for initialization
	void Start () {
		soundOn = false;
		// A missing Sound_Off key reads as 0, so sound is on unless 1 was stored.
		if(PlayerPrefs.GetInt("Sound_Off") != 1)
		{
			soundOn = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		//Check Return Scale and Return
		if(ReturnScale.Count > 0)
		{
			// Iterating over a copy of the keys lets each entry be removed inside the loop.
			List<GameObject> keyList = new List<GameObject>(ReturnScale.Keys);
			foreach(GameObject pair in keyList)
			{
				pair.transform.localScale = ReturnScale[pair];
				ReturnScale.Remove(pair);
			}
		}
		
		//Check Return Colour and Return
		if(ReturnCol.Count > 0)
		{
			List<GameObject> keyList = new List<GameObject>(ReturnCol.Keys);
			foreach(GameObject pair in keyList)
			{
				pair.GetComponent<MeshRenderer>().material.color = ReturnCol[pair];
				ReturnCol.Remove(pair);
			}
		}
		
		// With unlockAllow false, only the restores above run; no input is read and no ray is
		// cast.
		if(unlockAllow)
		{
			//PC Check
		    if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				if(Input.GetMouseButtonDown(0))
				{
					touchPos = Input.mousePosition;
					tap = true;
					hoverPress = true;
					rayState = false;
				}
				
				if(Input.GetMouseButton(0))
				{
					touchPosCurrent = Input.mousePosition;
				}
				else
				{
					// On the release frame GetMouseButton is already false, so this clears
					// rayState before the release check below sets it. The next frame clears it
					// again, so a click lasts exactly one frame.
					rayState = false;
				}
				
				if(Input.GetMouseButtonUp(0))
				{
					if(tap)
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
			
			//Mobile Check
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// On mobile rayState is not cleared every frame. It is reset by the next Began
				// touch or by the handlers that set it false after acting.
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
						if(tap)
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
			}
			
			if(tap)
			{
				// A camera velocity above 2 on either axis means the press has become a drag. Tap
				// and hover are cancelled, so the release leaves rayState false.
				if(Mathf.Abs(motor.camVelocityX) > 2 || Mathf.Abs(motor.camVelocityY) > 2)
				{
					tap = false;
					hoverAllow = false;
					hoverPress = false;
				}
			}
			
			// The pointer's screen position becomes a world point, and a 2D raycast with zero
			// direction finds the collider under that point. On mobile touchPosCurrent is used, so
			// the (-9999,-9999) value set when a panel closes points far off screen.
			if(allow)
			{
				//PC Check
			    if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				{
					//Create Ray
					ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				}
				
				//Mobile Check
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					//Create Ray
					ray = Camera.main.ScreenToWorldPoint(touchPosCurrent);
				}
				
				//Send Ray
				hit = Physics2D.Raycast(ray,Vector2.zero);
				
				//Check Hit
				if(hit)
				{
					//Get Object and Check Tag
					hitObj = hit.transform.gameObject;
					
					if(hitObj.tag == "WorldSelect")
					{
						if(rayState)
						{
							// Only worlds with allowLoad set react to a click. Clearing allow
							// stops all later ray handling, so no second world or the door can be
							// picked during the transition.
							if(hitObj.GetComponent<WorldSelect_World>().allowLoad)
							{
								allow = false;

								//Sound

								if(soundOn)
								{
									sounder.Play(SoundGen.SoundMode.WorldMenu_Press , 0);
									iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
								}

								PlayerPrefs.SetString("LevelType", hitObj.GetComponent<WorldSelect_World>().LevelType);
								PlayerPrefs.SetInt("WorldLoad", hitObj.GetComponent<WorldSelect_World>().World);
								// PackMenuLoad joins LevelType and World with an underscore; type
								// "Pack" and world 3 give "Pack_3".
								PlayerPrefs.SetString("PackMenuLoad", "" + hitObj.GetComponent<WorldSelect_World>().LevelType + "_"  +hitObj.GetComponent<WorldSelect_World>().World);
								
								// The world's progress object and the world itself both animate;
								// the first RunHit to finish calls sceneLoad.Load.
								StartCoroutine(RunHit(hitObj.GetComponent<WorldSelect_World>().progress, hitObj.GetComponent<WorldSelect_World>().progress.GetComponent<MeshRenderer>()));
								StartCoroutine(RunHit(hitObj, hitObj.GetComponent<MeshRenderer>()));
							}
						}
						else
						{		
							if(hoverAllow)
							{
								ReturnCol.Add(hitObj, hitObj.GetComponent<MeshRenderer>().material.color);	
								// Doubling the colour brightens the tile for this frame only; the
								// stored original comes back next frame.
								hitObj.GetComponent<MeshRenderer>().material.color *= 2;
							
								if(hoverPress)
								{
									// While pressed the tile shows at 1.2, and the next frame sets
									// it to the fixed scale stored here rather than its previous
									// scale.
									ReturnScale.Add(hitObj, new Vector3(1.327f,1.327f,1.327f));
									hitObj.transform.localScale = new Vector3(1.2f,1.2f, 1.2f);
								}
							}
						}
					}
					
					if(hitObj.tag == "GUIPolyUpdate")
					{
						if(hitObj.name == "DoorBase")
						{
							//Launch Level!
							if(rayState)
							{
								allow = false;

								// The door swap and allow = false happen at once; the Exit
								// coroutine spawns its loader 0.1 seconds later.
								door_Closed.active = false;
								door_Open.active = true;
								
								//Sound

								if(soundOn)
								{
									sounder.Play(SoundGen.SoundMode.Game_Exit , 2);
									iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
								}

								StartCoroutine(sceneLoad.Exit());
							}
							else
							{		
								if(hoverAllow)
								{
									ReturnCol.Add(hitObj, hitObj.GetComponent<MeshRenderer>().material.color);	
									hitObj.GetComponent<MeshRenderer>().material.color = Color.red;
								
									if(hoverPress)
									{
										// door_Closed shrinks by 15% for this frame only and is
										// then set to the fixed scale stored here.
										ReturnScale.Add(door_Closed, new Vector3(0.947f,0.947f,0.947f));
										door_Closed.transform.localScale *= 0.85f;
									}
								}
							}
						}
						
						if(hitObj.name == "WorldTileBase" || hitObj.name == "PlayerBase")
						{
							// These two bases turn white whenever hovered, even while hoverAllow
							// is false.
							ReturnCol.Add(hitObj, hitObj.GetComponent<MeshRenderer>().material.color);	
							hitObj.GetComponent<MeshRenderer>().material.color = new Color(1,1,1,1);
						}
						
						//Selected World Icon
						if(hitObj.name == "GUIWorld_Accept")
						{
							if(rayState)
							{
								MenuSelect_GUIWorld();
								// Handlers clear rayState after acting, so the same release is not
								// handled again on a later frame.
								rayState = false;
							}
							else
							{
								if(hoverAllow)
								{
									ReturnCol.Add(hitObj, hitObj.GetComponent<MeshRenderer>().material.color);	
									hitObj.GetComponent<MeshRenderer>().material.color *= 1.7f;
								}
							}
						}
						
						//Selected World Icon
						if(hitObj.name == "WorldTileBase")
						{
							if(rayState)
							{
								// Clicking WorldTileBase toggles the world panel through GUIState.
								MenuSelect_GUIWorld2();
								rayState = false;
							}
						}
						
						//Selected World Icon
						if(hitObj.name == "PlayerBase")
						{
							if(rayState)
							{
								MenuSelect_GUIPlayer2();
								rayState = false;
							}
						}
						
						//Selected Editor
						if(hitObj.name == "EditorBase")
						{
							if(rayState)
							{
								// The editor click goes to sceneLoad.Editor, which spawns a loader
								// for "EditorMenu"; allow is not cleared here.
								MenuSelect_GUIEditor();
								rayState = false;
							}
							else
							{
								if(hoverAllow)
								{
									ReturnCol.Add(GUIEditorImage, GUIEditorImage.GetComponent<MeshRenderer>().material.color);	
									GUIEditorImage.GetComponent<MeshRenderer>().material.color *= 1.7f;
								}
							}
						}
						
						//Selected World Icon
						if(hitObj.name == "GUIPlayer_Accept")
						{
							if(rayState)
							{
								MenuSelect_GUIPlayer();
								rayState = false;
							}
							else
							{
								if(hoverAllow)
								{
									ReturnCol.Add(hitObj, hitObj.GetComponent<MeshRenderer>().material.color);	
									hitObj.GetComponent<MeshRenderer>().material.color *= 1.7f;
								}
							}
						}
						
						//Player Menu Selection
						if(hitObj.name == "ColourObj")
						{
							if(rayState)
							{
								MenuSelect_Colour(hitObj);
								rayState = false;
							}
						}
						
						//Player Decal Selection
						if(hitObj.name == "DecalObj")
						{
							if(rayState)
							{
								MenuSelect_Decal(hitObj);
								rayState = false;
							}
						}
						
						//Player Modifier Selection
						if(hitObj.name == "ModObj")
						{
							//Mod Script
							if(rayState)
							{
								hitObj.GetComponent<ModObj_Select>().Hit();
								rayState = false;
							}
						}
					}
				}
			}
		}
	}
	
	void MenuSelect_GUIEditor()
	{
		Pointer_Editor.active = false;
		GUIEditorImage.active = false;
		GUIEditorWhite.active = true;

	    sceneLoad.Editor();		
	}

	/// <summary>
	/// The accept button closes the player panel in every case and resets GUIState to 0.
	/// </summary>
	void MenuSelect_GUIPlayer()
	{
		GUIPlayer.GetComponent<WorldSelectIcon_Hit>().Off();
		GUIPlayerMenu.active = false;
		GUIPlayerWhite.active = false;
		GUIState = 0;
	}
	
	void MenuSelect_GUIPlayer2()
	{
		Pointer_Player.active = false;
		Pointer_World.active = false;
		//Deselect
		if(GUIState == 1)
		{
			GUIPlayer.GetComponent<WorldSelectIcon_Hit>().Off();
			GUIPlayerMenu.active = false;
			GUIPlayerWhite.active = false;
			
			touchPosCurrent = new Vector2(-9999,-9999);
			touchPos = touchPosCurrent;
			tap = false;
			hoverAllow = false;
			hoverPress = false;
			
			GUIState = 0;
		}
		else
		{
			// Only one panel is open at a time: an open world panel is closed before the player
			// panel opens.
			if(GUIState == 2)
			{
			    GUIWorld.GetComponent<WorldSelectIcon_Hit>().Off();
			    GUIWorldMenu.active = false;
			    GUIWorldWhite.active = false;
		   }
		   
			GUIPlayer.GetComponent<WorldSelectIcon_Hit>().On();
			GUIPlayerMenu.active = true;
			GUIPlayerWhite.active = true;
			GUIState = 1;
		}
	}
	
	void MenuSelect_GUIWorld2()
	{
		Pointer_Player.active = false;
		Pointer_World.active = false;
		//Deselect
		if(GUIState == 2)
		{
			GUIWorld.GetComponent<WorldSelectIcon_Hit>().Off();
			GUIWorldMenu.active = false;
			GUIWorldWhite.active = false;
			
			touchPosCurrent = new Vector2(-9999,-9999);
			touchPos = touchPosCurrent;
			tap = false;
			hoverAllow = false;
			hoverPress = false;
			
			GUIState = 0;
		}
		else
		{
			if(GUIState == 1)
			{
					GUIPlayer.GetComponent<WorldSelectIcon_Hit>().Off();
			    GUIPlayerMenu.active = false;
			    GUIPlayerWhite.active = false;
			}
			
			GUIWorld.GetComponent<WorldSelectIcon_Hit>().On();
			GUIWorldMenu.active = true;
			GUIWorldWhite.active = true;
			GUIState = 2;
		}
	}
	
	void MenuSelect_GUIWorld()
	{
		GUIWorld.GetComponent<WorldSelectIcon_Hit>().Off();
		GUIWorldMenu.active = false;
		GUIWorldWhite.active = false;
		GUIState = 0;
	}
	
	void MenuSelect_Colour(GameObject hitted)
	{      
		Debug.Log("selected color");
		// Only one colour swatch stays marked; the previous one is turned off first.
		if(lastSelect_colour)
		{
			lastSelect_colour.Off();
		}
		
		ColourObj_Select newScript = hitted.GetComponent<ColourObj_Select>();
		
		//Saves
		PlayerPrefs.SetFloat("PlayerColor_R", newScript.colour.r);
		PlayerPrefs.SetFloat("PlayerColor_G", newScript.colour.g);
		PlayerPrefs.SetFloat("PlayerColor_B", newScript.colour.b)  ;
		
		playerDecalRend.material.color = new Color(newScript.colour.r, newScript.colour.g, newScript.colour.b);
		playerShadow.color = new Color(newScript.colour.r, newScript.colour.g, newScript.colour.b) ;                                                  
		
		newScript.On();
		lastSelect_colour = newScript;
	}
	
	void MenuSelect_Decal(GameObject hitted)
	{
		DecalObj_Select newScript = hitted.GetComponent<DecalObj_Select>();
		
		//Check if unlocked
		if(PlayerPrefs.HasKey("U_Decal_Set" + newScript.set))
		{		
			if(lastSelect_decal)
			{
				lastSelect_decal.Off();
			}
			
			//Saves
			PlayerPrefs.SetString("PlayerDecal", newScript.type);
			// The texture path is built from the decal type; type "Star" loads
			// "PlayerDecal/Decal_Star" from Resources.
			playerDecalRend.material.mainTexture = (Texture2D)Resources.Load("PlayerDecal/Decal_" + newScript.type);
			
			newScript.On();
			lastSelect_decal = newScript;
		}
	}
	
	/// <summary>
	/// Over clickSpeed (0.1 s) the colour fades linearly to black. The scale moves toward twice its
	/// width and height with depth 0.1, eased by clickScaleCurve and applied to the renderer's
	/// transform.
	/// </summary>
	IEnumerator RunHit(GameObject hittedObj, MeshRenderer hitMat)
	{
		float elapsedTime    = 0.0f;
	  
		//Wipe
		Vector3 currentCol = new Vector3(hitMat.material.color.r,hitMat.material.color.g,hitMat.material.color.b);
		Vector3 newCol = new Vector3(0,0,0);
		Vector3 changeCol;
		
		//Wipe
		Vector3 currentScale = hitMat.transform.localScale;
		Vector3 newScale = new Vector3(currentScale.x * 2, currentScale.y * 2, 0.1f);
		Vector3 changeScale;
		
		while(elapsedTime < clickSpeed)
		{
			//Get Col
			changeCol = Vector3.Lerp(currentCol, newCol, elapsedTime / clickSpeed);
		
			//Set Col
			hitMat.material.color = new Color(changeCol.x, changeCol.y, changeCol.z);
			
			//Get Scale
			changeScale = Vector3.Lerp(currentScale, newScale,  clickScaleCurve.Evaluate(elapsedTime / clickSpeed));
		
			//Set Scale
			hitMat.transform.localScale = changeScale;
			
			// elapsedTime advances after each frame's update. Once it reaches 0.1 (about five
			// frames at 0.02 s), the colour is forced to black and the loop ends.
			elapsedTime += Time.deltaTime;
			yield return null;
			
			if(elapsedTime >= clickSpeed)
			{
				hitMat.material.color = new Color(newCol.x, newCol.y, newCol.z);
					
				//Act
				if(loading == false)
				{
				loading = true;
				sceneLoad.Load();
				}
			}
		}
	}
}
