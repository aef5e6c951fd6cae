/*
 * Scrolls the camera object across a bounded 2D area from keyboard, mouse-drag or touch-drag
 * input, with momentum. Update turns input into camVelocityX and camVelocityY. It pushes and caps
 * them through ChangeVelocityX and ChangeVelocityY, or lets them decay through DecrementVelocity
 * when nothing is held. MoveCam then applies the velocity every frame and clamps the position.
 * WorldSelect_RaySense reads the two public velocities to tell a drag from a tap.
 */
using UnityEngine;

public class WorldSelect_Motor : MonoBehaviour {
	
	public GameObject camObj;	
	/// <summary>
	/// Last clamped camera position written by MoveCam; the slow-zone check and the drag limit test
	/// read the previous frame's value.
	/// </summary>
	float camPosX;
	float camPosY;

	/// <summary>
	/// Only the sign of these matters: ChangeVelocity pushes velocity opposite to it, and the value
	/// stays set after input stops.
	/// </summary>
	float camDirX;
	float camDirY;

	public float camVelocityX;
	public float camVelocityY;
	
	float touch_deltaX;
	float touch_deltaY;
	
	bool touched;
	
	/// <summary>
	/// MoveCam keeps X in [0, maxLimitX] and Y in [maxLimitY, 0]; Start may replace these defaults.
	/// </summary>
	float maxLimitX = 790;
	float maxLimitY = -350;

	float dampenX = 0.8f;
	float dampenY = 0.8f;
	
	float camInitSpeedX = 10.0f;
	float camInitSpeedY = 10.0f;
	
	float camMaxSpeedX = 40.0f;
	float camMaxSpeedY = 10.0f;
	
	float camSpeedX = 0.3f;
	float camSpeedY = 0.3f;

	float multiplierY = 4;
	float slower = 3;
	
	Touch touch_init = new Touch();
	
	Vector3 mouse_init = new Vector3();
	bool firstTouch = true;
	
	// Use this for initialization
	void Start () {
		//Set Sizes
		string Name = "" + PlayerPrefs.GetFloat("VersionNumber");
		
		switch(Name)
		{
			//Free
			case "1":
			  maxLimitX = 350;
			  // A Y limit of 0 pins the camera at Y = 0, because MoveCam clamps Y to both 0 and
			  // maxLimitY.
			  maxLimitY = 0;
			break;
			
			//Full
			case "2":
			  maxLimitX = 790;
			  maxLimitY = -350;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			if(Input.GetKeyDown(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			{
				// A or Left sets a positive direction, so ChangeVelocityX lowers the velocity by
				// 0.3 per held frame and the camera heads to smaller X. D or Right does the
				// reverse.
				camDirX = camInitSpeedX;
			}
			
			if(Input.GetKeyDown(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			{
				camDirX = -camInitSpeedX;
			}
			
			if(Input.GetKeyDown(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				camDirY = camInitSpeedY;
			}
			
			if(Input.GetKeyDown(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				camDirY = -camInitSpeedY;
			}
			
			if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
			{
				ChangeVelocityX();
			}
		
			if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
			{
				ChangeVelocityY();
			}
			
			// Velocity decays only while none of the eight keys is held. This also runs during a
			// mouse drag, before the drag adds its delta.
			if(!Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.UpArrow))
			{
				DecrementVelocity();
			}
			
			if(Input.GetMouseButton(0))
			{	
				if(firstTouch)
				{
					mouse_init = Input.mousePosition;
					firstTouch = false;
				}
				
				// mouse_init is reset to the current position at the end of every frame, so this
				// delta is the movement since the last frame. Dragging 30 pixels left gives 30 and
				// adds 10 to camVelocityX, moving the camera to larger X.
				touch_deltaX = mouse_init.x - Input.mousePosition.x;
				touch_deltaY = mouse_init.y - Input.mousePosition.y;
				
				if(touch_deltaX > 0)
				{
					camDirX = -camInitSpeedX;
					camVelocityX += touch_deltaX/3;
					ChangeVelocityX();
					
					if(camPosX >= maxLimitX)
					{
						camVelocityX = 0;
					}
				}
				else if(touch_deltaX < 0)
				{             
					camDirX = camInitSpeedX;
					camVelocityX += touch_deltaX/3;
					ChangeVelocityX();
				}
				
				if(touch_deltaY > 0)
				{
					camDirY = -camInitSpeedY;
					camVelocityY += touch_deltaY/3;
					ChangeVelocityY();
				}
				else if(touch_deltaY < 0)
				{	
					camDirY = camInitSpeedY;
					camVelocityY += touch_deltaY/3;
					ChangeVelocityY();
				}
			}
			else
			{
				firstTouch = true;
			}
			mouse_init = Input.mousePosition;
		}
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount > 0)
			{
				foreach(Touch touch in Input.touches)
				{
					// touched is never cleared, so after the first touch the velocity decays on
					// every frame that has no touch.
					touched = true;
					
					if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					{    
						if(firstTouch)
						{ 
							touch_init = touch;
							firstTouch = false;
						}
						
						touch_deltaX = touch_init.position.x - touch.position.x;
						touch_deltaY = touch_init.position.y - touch.position.y;
						
						if(touch_deltaX > 0)
						{
							camDirX = -camInitSpeedX;
							// Touch deltas are divided by 6 rather than 3, so the same movement
							// gives half the mouse push.
							camVelocityX += touch_deltaX/6;
							ChangeVelocityX();
						}
						else if(touch_deltaX < 0)
						{             
							camDirX = camInitSpeedX;
							camVelocityX += touch_deltaX/6;
							ChangeVelocityX();
						}
						
						if(touch_deltaY > 0)
						{
							camDirY = -camInitSpeedY;
							camVelocityY += touch_deltaY/6;
							ChangeVelocityY();

							if(camPosY >= maxLimitX)
							{
								camVelocityY = 0;
							}
						}
						else if(touch_deltaY < 0)
						{	
							camDirY = camInitSpeedY;
							camVelocityY += touch_deltaY/6;
							ChangeVelocityY();
						}
					}
					else
					{
						firstTouch = true;
					}

					// Storing the touch here makes the next frame's delta relative to this frame's
					// position.
					touch_init = touch;
				}
			}
			else if(Input.touchCount == 0 && touched == true)
			{
				DecrementVelocity();
			}
		}
		
		// MoveCam runs every frame on every platform, so leftover velocity keeps the camera moving
		// without input.
		MoveCam();
		

	}
	
	void ChangeVelocityX()
	{
		//Cap camera speed
		if(Mathf.Abs(camVelocityX) > camMaxSpeedX)
		{
			// Above the cap the velocity shrinks by 10% per call instead of being clipped. For
			// example, 50 becomes 45, then the 0.3 push for a negative camDirX makes it 45.3.
			camVelocityX *= 0.9f;
		}
		
		//Dampen X Controls
		if(camDirX > 0)
		{
			camVelocityX -= camSpeedX;
		}
		else if(camDirX < 0)
		{
			camVelocityX += camSpeedX;
		}
	}
	
	void ChangeVelocityY()
	{
		//Cap camera speed
		if(Mathf.Abs(camVelocityY) > camMaxSpeedY)
		{
			camVelocityY *= 0.9f;
		}
		
		//Dampen Y Controls
		if(camDirY > 0)
		{
			camVelocityY -= camSpeedY;
		}
		else if(camDirY < 0)
		{
			camVelocityY += camSpeedY;
		}
	}
	
	void DecrementVelocity()
	{
		// Multiplying by 0.8 each frame gives exponential decay (10, 8, 6.4, ...) that never
		// reaches exactly zero.
		camVelocityX *= dampenX;
		camVelocityY *= dampenY;
	}
	
	void MoveCam()
	{
		//Special Pause for Character Select
		if( (camPosY < 0 && camPosY > -15 ) || ( camPosY < -335 && camPosY > -365))
		{
			camVelocityY *= 0.2f;
		}
		
		camPosX = camObj.transform.position.x;	
		// Per frame, X moves velocity / 3 and Y moves velocity * 4 / 3, independent of frame time.
		// A velocity of 9 moves 3 units in X or 12 in Y.
		camPosX += camVelocityX/slower;
		
		camPosY = camObj.transform.position.y;	
		camPosY += (camVelocityY * multiplierY)/slower;   
		
		// Hitting a bound clamps the position and zeroes that axis's velocity, so momentum does
		// not keep pressing on the edge.
		if(camPosX < 0)
		{
			camPosX = 0;
			camVelocityX = 0;
		}
		
		if(camPosX > maxLimitX)
		{
			camPosX = maxLimitX;
			camVelocityX = 0;
		}
		
		if(camPosY > 0)
		{ 
			camPosY = 0;
			camVelocityY = 0;
		}
		
		if(camPosY < maxLimitY)
		{
			camPosY = maxLimitY;
			camVelocityY = 0;
		}
		
		// Z is forced to 0 on every move.
		camObj.transform.position = new Vector3(camPosX, camPosY, 0f);
	}
}
