using UnityEngine;
using System.Collections;

///<summary>
///Performs light haptic feedback and a clicking (or scratching) sound as the attached object scrolls past distinct points.
///</summary>
public class HapticScroll : MonoBehaviour {
	
	///<summary>
	///Space between each feedback point in local space. (units)
	///</summary>
	public Vector2 interval;
	
	///<summary>
	///A reference to the game's SoundGen script.
	///</summary>
	public SoundGen sounder;
	
	///<summary>
	///Determine whether it will checks the object's position on it's local x-axis.
	///</summary>
	public bool useX = true;
	
	///<summary>
	///Determine whether it will checks the object's position on it's local y-axis.
	///</summary>
	public bool useY;
	
	///<summary>
	///The type of haptic to be performed. Can be set in the Inspector.
	///</summary>
	public iOSHapticFeedback.iOSFeedbackType mode;
	
	private bool allow;
	private bool soundOn;
	
	private Vector2 startPos = new Vector2();
	private Vector2 lastPos = new Vector2();
	private Vector2 currentPos = new Vector2();
	private Vector2 currentDivide = new Vector2();

	/// <summary>
	/// Initialize this component.
	/// </summary>
	void Start () {
		// A Sound_Off of 1 also stops haptics, because Update requires soundOn.
		soundOn = PlayerPrefs.GetInt("Sound_Off")==1 ? false : true;		
		StartCoroutine(StartDelay());
	}
	
	/// <summary>
	/// A coroutine used to hold initial options up that can't be defined in the constructor.
	/// </summary>
	IEnumerator StartDelay() {
		// Update does nothing until allow is set here, half a second after Start.
		yield return new WaitForSeconds(0.5f);

		if(useX) {
			startPos.x = transform.localPosition.x;
		}
		if(useY) {
			startPos.y = transform.localPosition.y;
		}

		SetLastPos();
		allow = true;
	}
	
	/// <summary>
	/// Sets the last registered position to the current position.
	/// </summary>
	void SetLastPos () {
		// Update has not yet run, so currentPos is (0,0). lastPos therefore starts at step 0,
		// which matches the start position.
		lastPos = currentPos;
	}

	/// <summary>
	/// Updates the haptic feedback and sound play check. (Called every frame)
	/// </summary>
	void Update () {
		if(allow && soundOn) {
			currentPos.x = transform.localPosition.x;
			currentPos.y = transform.localPosition.y;

			if(useX) {
				// Step index from the start position. With an interval.x of 2 and an offset of
				// 4.2, 2.1 rounds to 2. The interval on a used axis must be nonzero.
				currentDivide.x = Mathf.Round((currentPos.x - startPos.x) / interval.x);
				
				// Fires once when the step changes, even if several steps were crossed in one
				// frame.
				if(currentDivide.x != lastPos.x) {
					// lastPos holds step indices, not positions.
					lastPos.x = currentDivide.x;
					iOSHapticFeedback.Instance.Trigger(mode);
					sounder.Play(SoundGen.SoundMode.Menu_Tick);
				}
			}
			
			if(useY) {
				currentDivide.y = Mathf.Round((currentPos.y - startPos.y) / interval.y);
				
				if(currentDivide.y != lastPos.y) {
					lastPos.y = currentDivide.y;
					iOSHapticFeedback.Instance.Trigger(mode);
					sounder.Play(SoundGen.SoundMode.Menu_Tick);
				}
			}
		}
	}
}
