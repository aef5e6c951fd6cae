/*
 * Fades this TextMesh's alpha once, from start to end over textFadeSpeed seconds, beginning when
 * the object starts.
 */
using UnityEngine;
using System.Collections;

public class Loader_TextOn : MonoBehaviour
{
private TextMesh text;
public float textFadeSpeed = 1f;
public float start;
public float end;

	void Start () 
    {
	text = GetComponent<TextMesh>();
	text.color = new Color(text.color.r, text.color.g, text.color.b, start);
    StartCoroutine(Activate());
	}
	
	private IEnumerator Activate ()
	{
    Color newTextCol = text.color;
    float elapsedTime = 0;
    // Linear blend: start 0, end 1 and a speed of 2 give alpha 0.5 after one second, and the last
    // frame snaps to end; with a speed of 0 or less the loop never runs and alpha stays at start.
    float currentAlpha = start;
    float newAlpha = end;
    while (elapsedTime < textFadeSpeed) 
    {
    newTextCol.a = Mathf.Lerp(currentAlpha, newAlpha, elapsedTime/textFadeSpeed);
    text.color = newTextCol;
    elapsedTime += Time.deltaTime;
    yield return null;
    if (elapsedTime >= textFadeSpeed) {
    newTextCol.a = newAlpha;
    text.color = newTextCol;
    }
    }
	}
}
