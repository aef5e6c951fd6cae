/*
 * Every frame, sets this object's local x position and, for Left and Right, the x scale of
 * scaler_pos in proportion to the screen's width-to-height ratio, so they follow window resizes.
 */
using UnityEngine;

public class Loader_AutoSet : MonoBehaviour
{
public enum ScalerSide { Left, Right, Text}
public ScalerSide scaleSide;
public Transform scaler_pos;
private float ratio;

	void Update ()
	{
        // Example: at 1920 by 1080 the ratio is about 1.78, giving x of -327 and scale x of 98 for
        // Left, 327 and -98 for Right, and x of -299 for Text.
        ratio = ((float)Screen.width / (float)Screen.height);
        
        if (scaleSide == ScalerSide.Text)
        {
	        transform.localPosition = new Vector3 (ratio*-168, transform.localPosition.y, transform.localPosition.z);
        }
        if (scaleSide == ScalerSide.Left)
        {
            transform.localPosition = new Vector3(ratio * -184, transform.localPosition.y, transform.localPosition.z);
            scaler_pos.localScale = new Vector3(ratio * 55, scaler_pos.localScale.y, scaler_pos.localScale.z);
        }
        if (scaleSide == ScalerSide.Right)
        {
            transform.localPosition = new Vector3(ratio * 184, transform.localPosition.y, transform.localPosition.z);
            scaler_pos.localScale = new Vector3(ratio * -55, scaler_pos.localScale.y, scaler_pos.localScale.z);
        }
    }
}
