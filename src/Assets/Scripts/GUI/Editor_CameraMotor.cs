/*
 * Moves the editor camera across the X/Z plane from joystick or key input. Input and InputKey set
 * a 2D velocity and place the on-screen handle. Each frame, Update adds that velocity to the
 * camera, cancels any axis step that would leave the ±camMaxDist square, and damps the velocity by
 * 0.9. Stop eases the handle back to centre over returnSpeed seconds in a coroutine and ignores
 * further calls until that finishes.
 */
using UnityEngine;
using System.Collections;

public class Editor_CameraMotor : MonoBehaviour {
	
	//Controls the input from controls, and applies a velocity to the camera overtime.
	
	public Transform cam;
	public Transform controlPivot;
	public Transform controlHandle; //gets translated outwards the joystick
	
	private Vector2 pivot;
	private float camSpeed = 0.2f;
	private float camMaxSpeed = 2;
	private float returnSpeed = 0.05f;
	private float camMaxDist = 200;
	private bool allowStop = true;
	
	
	private Vector2 camVelocity;
	private Vector2 camPos;
	
	public void Input(float xPos, float yPos)
	{
		//Get Pivot
		pivot.x = xPos - controlPivot.position.x;
		// The control lies flat, so world Z gives the vertical stick offset.
		pivot.y = yPos - controlPivot.position.z;
		
		//Limit to space
		if(pivot.x > 10){pivot.x = 10;}
		if(pivot.x < -10){pivot.x = -10;}
		if(pivot.y > 10){pivot.y = 10;}
		if(pivot.y < -10){pivot.y = -10;}
		
		controlHandle.transform.localPosition = new Vector3(pivot.x/10, pivot.y/10, 0);
		camVelocity.x += camSpeed * pivot.x * 0.1f;
		camVelocity.y += camSpeed * pivot.y * 0.1f;
		
		// Past camMaxSpeed the velocity is cut by 10% per call rather than clamped, so it can
		// briefly exceed 2.
		if(Mathf.Abs(camVelocity.x) > camMaxSpeed) {
			camVelocity.x *= 0.9f;}
		if(Mathf.Abs(camVelocity.y) > camMaxSpeed) {
			camVelocity.y *= 0.9f;}
	}
	
	public void InputKey(float x, float y)
	{
		camVelocity.x = x;
		camVelocity.y = y;
		controlHandle.transform.localPosition = new Vector3(x,y,0);
	}	
	
	public void Stop()
	{
		if(allowStop){
			Debug.Log("running the coroutine");
		allowStop = false;
		StartCoroutine(ReturnHandle());}
	}
	
	private IEnumerator ReturnHandle(){
		float elapsedTime = 0;
		Vector3 currentPos = controlHandle.transform.localPosition;
		Vector3 newPos = new Vector3(0,0,0);
	
		while(elapsedTime < returnSpeed && !allowStop)
		{
			controlHandle.transform.localPosition = Vector3.Lerp(currentPos, newPos, elapsedTime / returnSpeed);
			elapsedTime += Time.deltaTime;
			Debug.Log("returning " + elapsedTime);
			yield return null;
			
			if(elapsedTime >= returnSpeed)
			{
				controlHandle.transform.localPosition = newPos;
				allowStop = true;
			}
		}
	}
	
	private void Update()
	{
		camPos.x = cam.position.x;
		camPos.x += camVelocity.x;
		
		camPos.y = cam.position.z;
		camPos.y += camVelocity.y;
		
		// Taking the step back leaves the camera where it was on that axis.
		if(camPos.x > camMaxDist || camPos.x < -camMaxDist)
		{
			camPos.x -= camVelocity.x;
		}
		
		if(camPos.y > camMaxDist || camPos.y < -camMaxDist)
		{
			camPos.y -= camVelocity.y;
		}
		
		cam.position = new Vector3(camPos.x, 0, camPos.y);
		
		// This damping makes the camera coast to a stop once input ends.
		camVelocity *= 0.9f;
	}
}
