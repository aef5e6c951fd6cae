/*
 * Animates a loader panel by scaling one side along x, then either loads a scene asynchronously or
 * signals an object named [LOADER]. Callers set the public fields first and then call Run. Run
 * derives the start and end points, picks the curve and hides the unused backing panels and
 * loading text before starting RunAnim. RunAnim performs the timed scale, holds for 0.1 seconds,
 * and then shows load progress in LoadingPercent until the scene activates.
 */
using UnityEngine;
using System.Collections;

public class Loader_Motor : MonoBehaviour
{
public float speed;
public GameObject BlankObj;
public bool isLoading;
public string loadLevel;
public enum Function { Turn_Off, Turn_On }
public Function scaleFunction;
public enum Mode { Simple_Left, Simple_Right }
public Mode scaleMode;
public bool UseBehind;
public Color BehindCol;
public enum AnimMode { Custom, Linear, EaseInOut }
public AnimMode animMode;
public Transform Scaler_Left;
public Transform Scaler_Right;
public Transform Behind_Left;
public Transform Behind_Right;
public Transform LoadingText;
public TextMesh LoadingPercent;
public AnimationCurve animCurve;
private float endPoint;
private float startPoint;
private AsyncOperation async;
private float progressNum;
private float speedMulti = 1.2f;

    public void Run ()
	{

	  // Turn_On grows the panel from zero to full width and Turn_Off shrinks it back from full
	  // width to zero.
	  if (scaleFunction == Loader_Motor.Function.Turn_On)
	  {
		endPoint = 1;
		startPoint = 0;
     }
	  if (scaleFunction == Loader_Motor.Function.Turn_Off)
	  {
        endPoint = 0;
        startPoint = 1;
      }
	
      // Linear and EaseInOut replace animCurve with a built-in 0 to 1 curve; Custom keeps whatever
      // curve the caller assigned.
      if(animMode == Loader_Motor.AnimMode.Linear)
      {
           animCurve = AnimationCurve.Linear(0,0,1,1);
      }
	
	  if(animMode == Loader_Motor.AnimMode.EaseInOut)
      {
          animCurve = AnimationCurve.EaseInOut(0,0,1,1);
      }

      if(UseBehind == false)
      {
         Behind_Left.gameObject.active = false;
         Behind_Right.gameObject.active = false;
      }
      else
      {
         Behind_Left.GetComponent<MeshRenderer>().material.color = BehindCol;
         Behind_Right.GetComponent<MeshRenderer>().material.color = BehindCol;
      }
	
	  if(isLoading == false)
	    {
		    LoadingText.gameObject.active = false;
	    }
                     
      StartCoroutine(RunAnim());

	}
	
	private IEnumerator RunAnim ()
	{

        float elapsedTime = 0;
        // x runs between 0 and 1.2 while y and z stay fixed at 50 and 1; the duration is speed
        // times 1.2, so a speed of 1 takes 1.2 seconds.
        Vector3 currentScale = new Vector3(startPoint * 1.2f, 50, 1);
        Vector3 newScale = new Vector3(endPoint * 1.2f, 50, 1);
        	
        while (elapsedTime < speed*speedMulti) 
		{
          
        Vector3 changeScale = Vector3.Lerp(currentScale, newScale, animCurve.Evaluate(elapsedTime / (speed*speedMulti)));
		
		if(scaleMode == Mode.Simple_Left)
		{
          Scaler_Left.transform.localScale = changeScale;
		}
		
		if(scaleMode == Mode.Simple_Right)
		{
		  Scaler_Right.transform.localScale = changeScale;
		}

		   elapsedTime += Time.deltaTime;
		   yield return null;
        	
		// Runs only on the iteration that passes the duration, snapping to the exact end scale;
		// the loop exits after this block.
		if(elapsedTime >= (speed*speedMulti))
		{
		
		if(scaleMode == Mode.Simple_Left)
        {
          Scaler_Left.transform.localScale = newScale;
        }
		
		if(scaleMode == Mode.Simple_Right)
		{
		  Scaler_Right.transform.localScale = newScale;
		}
		
		yield return new WaitForSeconds(0.1f);

        
        if (isLoading == true)
		{
		
		 async = Application.LoadLevelAsync(loadLevel);
		 // Activation is held back so the progress readout can run; Unity's async progress stops
		 // at 0.9 until activation is allowed.
		 async.allowSceneActivation = false;
		
         while (!async.isDone)
         {
           // Progress is scaled by 110 so that 0.9 reads as 99; for example 0.5 shows 55, and a
           // value above 99 is pulled back to 99 on the next frame.
           if(progressNum <= 99)
            {
             progressNum = async.progress*110;
            }
            else
            {
              progressNum = 99;
            }
	
         LoadingPercent.text = Mathf.Round(progressNum).ToString();
			
	     // Once progress reaches 0.9, activation is allowed, after which isDone becomes true and
	     // the loop ends.
	     if (async.progress >= 0.9f)
		 {
		   async.allowSceneActivation = true;
		 }
			
		 yield return null;

         }

		}
		
		// With no scene to load, the transition reports completion by setting isLoad on the
		// LoadCheck of an object named [LOADER], if one exists.
		if(isLoading == false)
		{
		  if(GameObject.Find("[LOADER]"))
		  {
		   GameObject.Find("[LOADER]").GetComponent<LoadCheck>().isLoad = true;
		  }
		}


		}
	 }

	}
}
