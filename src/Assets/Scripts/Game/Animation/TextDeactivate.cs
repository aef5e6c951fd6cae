/*
 * Fades a text mesh to transparent the first time the Timelord's position equals coords. It fires
 * only once and has no finished flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextDeactivate : MonoBehaviour
{
    public SetBGColor controls;
    public Vector2 coords;

    bool active;

    TextMesh text;

    private float textFadeSpeed = 1;

    void Start()
    {
        text = GetComponent<TextMesh>();
        // Alpha is zeroed here, and the fade later starts from whatever alpha the text has when
        // triggered.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
    }

    void Update()
    {
        if (!active && controls.allowCheck)
        {
            if (controls.lord.pos == coords)
            {
                StartCoroutine(Deactivate());
            }
        }
    }

    IEnumerator Deactivate()
    {
        active = true;
        Color newTextCol = text.color;
        float elapsedTime = 0f;
        // The fade starts from the alpha at trigger time, not from 1: an alpha of 0.8 drops to 0.4
        // halfway through the one-second fade.
        float currentAlpha = text.color.a;
        float newAlpha = 0;
        while (elapsedTime < textFadeSpeed)
        {
            newTextCol.a = Mathf.Lerp(currentAlpha, newAlpha, elapsedTime / textFadeSpeed);
            text.color = newTextCol;
            elapsedTime += Time.deltaTime;
            yield return null;
            if (elapsedTime >= textFadeSpeed)
            {
                newTextCol.a = newAlpha;
                text.color = newTextCol;
            }
        }
    }
}
