/*
 * Handles pointer input on the level select screen: hovering, pressing and releasing over level
 * buttons and the exit door. Each Update first undoes the previous frame's hover tint and shrink.
 * It then reads mouse or touch input into tap, hoverPress and rayState, cancels the tap while
 * motor's camera is moving, and raycasts at the pointer. A release on an unlocked level starts
 * RunLevelHit, which animates the button and then calls sceneLoad.Load; a release on the door
 * calls sceneLoad.Exit. Both set allow to false, which stops further restoring and raycasting so
 * the chosen object keeps its press effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelect_RaySense : MonoBehaviour
{
public LevelSelect_Load sceneLoad;
public LevelSelectMotor motor;
public SoundGen sounder;
private bool rayState;
/// <summary>
/// Cleared once a level or the door is chosen and never set back to true here, so pointer handling
/// on this screen ends after one selection.
/// </summary>
private bool allow = true;
/// <summary>
/// Public gate over the whole of Update; while it is false, no input, hover or selection code runs.
/// </summary>
public bool unlockAllow = true;
private Vector3 ray;
private RaycastHit2D hit;
private GameObject hitObj;
public AnimationCurve clickScaleCurve;
private Vector3 touchPos;
private bool tap;
/// <summary>
/// Undo queues: the hover code adds an entry on each frame it tints or shrinks something, and
/// Update restores and removes the first entry of each list at the start of the next frame.
/// </summary>
private List<TextMesh> LightedText = new List<TextMesh>();
private List<MeshRenderer> LightedObj = new List<MeshRenderer>();
private List<MeshRenderer> LightedObj2 = new List<MeshRenderer>();
private List<GameObject> ScaledText = new List<GameObject>();
private List<GameObject> ScaledObj = new List<GameObject>();
private float clickSpeed = 0.2f;
private AnimationCurve clickCurve = AnimationCurve.EaseInOut(0,0,1,1);
private bool playDenyEffect = true;
private bool hoverPress;
private bool hoverAllow = true;
public Color text_main;
public Color text_hover;
/// <summary>
/// Shared restore values: every queued entry in a list is reset to whichever value was written
/// last, not to a value stored per entry.
/// </summary>
private Color returnCol;
private Color returnCol2;
private Vector3 returnScale;
private bool soundOn;
public GameObject door_Open;
public GameObject door_Closed;

	void Start ()
	{
        // A missing Sound_Off key reads as 0, so sound is on by default.
        if (PlayerPrefs.GetInt("Sound_Off") == 1)
        {
            soundOn = false;
        }
        else
        {
            soundOn = true;
        }
	}

	void Update () 
	{
		
		if(unlockAllow == true)
        {

		
		if(allow == true)
		{

            // One entry per list is removed each frame, while a pressed hover adds the text twice,
            // so LightedText grows by one per pressed frame and drains one per frame once hovering
            // stops adding to it.
            if (LightedText.Count > 0)
            {
                LightedText[0].color = returnCol;
                LightedText.Remove(LightedText[0]);
            }

            if (LightedObj.Count > 0)
            {
                LightedObj[0].material.color = returnCol;
                LightedObj.Remove(LightedObj[0]);
            }

            if (LightedObj2.Count > 0)
            {
                LightedObj2[0].material.color = returnCol2;
                LightedObj2.Remove(LightedObj2[0]);
            }

            if (ScaledText.Count > 0)
            {
                ScaledText[0].transform.localScale = returnScale;
                ScaledText.Remove(ScaledText[0]);
            }

            if (ScaledObj.Count > 0)
            {
                ScaledObj[0].transform.localScale = returnScale;
                ScaledObj.Remove(ScaledObj[0]);
            }
		}
		

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)

                 {

                   if (Input.GetMouseButtonDown (0)) 
                   {
                        tap = true;
                        hoverPress = true;
                        rayState = false;
                        playDenyEffect = true;
                   }
		
                   // The button reads as up on the release frame too, so this clears rayState
                   // before the release check below sets it, and clears it again on the next
                   // frame; a mouse release therefore counts for one frame.
                   if (!Input.GetMouseButton (0))
                   {
                        rayState = false;
                   }

                   if(Input.GetMouseButtonUp(0))
                   {
                       if(tap == true)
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
		
		if(Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.Android)
		{

                // Touch input: rayState is set on TouchPhase.Ended and is only cleared by the next
                // Began, and the raycast uses touchPos from where the touch began, not where it
                // ended.
                foreach (Touch touch in Input.touches) 
			    {
    				     if (touch.phase == TouchPhase.Began)
				         {
                            touchPos = touch.position;
                            hoverPress = true;
                            hoverAllow = true;
                            tap = true;
                            rayState = false;
                            playDenyEffect = true;
				         }
				
				        if (touch.phase == TouchPhase.Ended)
                        {
                            if(tap == true)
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

        // A camera speed above 2 in either direction means the list is being dragged, so the tap
        // is cancelled and hover effects stop until the next mouse release or touch start sets
        // hoverAllow again.
        if (tap == true && Mathf.Abs(motor.camVelocity) > 2)
        {
            tap = false;
            hoverAllow = false;
            hoverPress = false;
        }
		
		if(allow == true)
		{

		if(Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
		    ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
			
		if(Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.Android)
		{
			ray = Camera.main.ScreenToWorldPoint(touchPos);
		}
		
		// A zero direction makes this a point test that returns the 2D collider under the
		// pointer's world position, if there is one.
		hit = Physics2D.Raycast(ray, Vector2.zero);
		
		if (hit)
		{
		    hitObj = hit.transform.gameObject;

            if (hitObj.tag == "LevelSelect")
            {

                if (rayState == true)
                {

                    // allowLoad comes from LevelSelect_Progress on the same object; a locked level
                    // plays the deny sound and haptic only once per press, because playDenyEffect
                    // is only reset when a new press begins.
                    if (hitObj.GetComponent<LevelSelect_Progress>().allowLoad == true)
                    {

                        // Set before the coroutine starts, so the following frames neither restore
                        // effects nor raycast while the button animates.
                        allow = false;
                      
                        MeshRenderer hitMat = hitObj.GetComponent<MeshRenderer>();
                        StartCoroutine(RunLevelHit(hitObj, hitMat));
                    }
                    else
                    {
						if (soundOn == true)
                        {
                            if (playDenyEffect == true)
                            {
                                playDenyEffect = false;
                                sounder.Play(SoundGen.SoundMode.LevelMenu_Deny,0);
                                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
                            }
                        }

                    }
                }

                if (rayState == false)
                {

                    // Hover tints the child text with text_hover and queues it to return to
                    // text_main; while pressed it also turns the text red and shrinks it to 85%
                    // with z forced to 0.1. Example: a scale of 2 becomes 1.7, and the next frame
                    // restores 2 before shrinking again.
                    if (hoverAllow == true)
                    {

                        TextMesh text = hitObj.transform.GetChild(0).GetComponent<TextMesh>();
                        text.color = text_hover;
                        returnCol = text_main;
                        LightedText.Add(text);

                        if (hoverPress == true)
                        {

                            returnScale = text.transform.localScale;
                            text.transform.localScale = new Vector3(text.transform.localScale.x * 0.85f, text.transform.localScale.y * 0.85f, 0.1f);
                            ScaledText.Add(text.gameObject);
                            text.color = Color.red;
                            returnCol = text_main;
    	                    LightedText.Add(text);

                        }

                    }

                }

            }

            // A release on the door swaps the closed model for the open one and hands off to
            // sceneLoad.Exit; a hover tints the door red and, while pressed, shrinks door_Closed.
            if (hitObj.tag == "GUIPolyUpdate" && hitObj.name == "DoorBase")
            {

                if (rayState == true)
                {
                    allow = false;
                    door_Closed.active = false;
                    door_Open.active = true;
                    if (soundOn == true)
                    {
                        sounder.Play(SoundGen.SoundMode.Game_Exit,1);
                        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
                    }
                    sceneLoad.Exit();
                }

                if (rayState == false)
                {

                    if (hoverAllow == true)
                    {

                        hitObj.GetComponent<MeshRenderer>().material.color = Color.red;
                        // The door's restore colour is read from the first entry of its StoreCol
                        // component, while the shrink is applied to door_Closed rather than to the
                        // hit object.
                        Color doorCol = hitObj.GetComponent<StoreCol>().colStore[0];
                        returnCol2 = doorCol;
                        LightedObj2.Add(hitObj.GetComponent<MeshRenderer>());
                        if(hoverPress == true)
                        {
                            returnScale = door_Closed.transform.localScale;
                            door_Closed.transform.localScale = new Vector3(door_Closed.transform.localScale.x * 0.85f, door_Closed.transform.localScale.y * 0.85f, 0.1f);
                             ScaledObj.Add(door_Closed);
                        }
                    }

                }
                
            }

		}
		
		}
	}

    }

	public IEnumerator RunLevelHit(GameObject hittedObj, MeshRenderer hitMat)
	{
         Debug.Log ("running: " + hittedObj.name);
         if (soundOn == true)
         {
             sounder.Play(SoundGen.SoundMode.LevelMenu_Press);
             iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
         }
		
		 Transform hitText = hittedObj.transform.GetChild (0);

		 // Retagging stops the object from matching the LevelSelect check; the text is then lifted
		 // out and made the button's parent, so scaling the text scales the button with it, and
		 // its z is lowered by 10.
		 hittedObj.tag = "PolyUpdate";
		 hitText.SetParent(hittedObj.transform.parent);
		 hittedObj.transform.SetParent(hitText);
         hitText.localPosition = new Vector3(hitText.localPosition.x, hitText.localPosition.y, hitText.localPosition.z-10);
		 
		 float elapsedTime = 0;
         Vector3 currentCol = new Vector3(hitMat.material.color.r, hitMat.material.color.g, hitMat.material.color.b);
         Vector3 newCol = new Vector3(1,1,1);
         Vector3 changeCol = new Vector3();
         Vector3 currentScale = hitText.localScale;
         Vector3 newScale = new Vector3(currentScale.x * 2f, currentScale.y * 2f, 0.1f);
         Vector3 changeScale = new Vector3();
		 
		 // Over clickSpeed, 0.2 seconds, the material blends to white through clickCurve and the
		 // text grows to double size through clickScaleCurve; at 0.1 seconds both curves are
		 // sampled at 0.5.
		 while (elapsedTime < clickSpeed) 
		 {

		   hitText.GetComponent<TextMesh>().color = Color.red;

           changeCol = Vector3.Lerp(currentCol, newCol, clickCurve.Evaluate(elapsedTime / clickSpeed));
           hitMat.material.color = new Color(changeCol.x, changeCol.y, changeCol.z);

           changeScale = Vector3.Lerp(currentScale, newScale, clickScaleCurve.Evaluate(elapsedTime / clickSpeed));
           hitText.localScale = changeScale;

		   elapsedTime += Time.deltaTime;
		   yield return null;
		   
		   // Runs after the frame that passes clickSpeed: the colour snaps to white and the level
		   // and mode are passed to sceneLoad.Load, then the loop ends, so Load is called once.
		   if(elapsedTime >= clickSpeed)
		   {
               hitMat.material.color = new Color(newCol.x, newCol.y, newCol.z);
               sceneLoad.Load(hittedObj.GetComponent<LevelSelect_Level>().level, hittedObj.GetComponent<LevelSelect_Level>().mode);
		   }	
		 }
	}
}
