/*
 * Fades two tap-cover renderers together between an on colour and an off colour. Start snaps them
 * to off. Each Change to a new state cancels any running fade and starts another from the colour
 * shown now.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTapCover : MonoBehaviour
{
    public MeshRenderer tapCoverA;
    public MeshRenderer tapCoverB;

    public Color onCol;
    public Color offCol;

    public float fadeSpeed = 0.5f;
    /// <summary>
    /// Holds the last colour written by SetCover, so an interrupted fade resumes from the colour it
    /// stopped at.
    /// </summary>
    Color currentCol;
    bool activeState;

    void Start()
    {
        SetCover(offCol);
        activeState = false;
    }

    public void Change(bool state)
    {
        if(activeState == state)
        {
            return;
        }
        StopAllCoroutines();
        StartCoroutine(ChangeCoroutine(state));
        activeState = state;
    }

    /// <summary>
    /// SetCover updates currentCol every frame, so each step lerps from the previous frame's colour
    /// and the fade eases out. fadeSpeed is the fade's length in seconds; zero or less snaps
    /// straight to the end colour.
    /// </summary>
    IEnumerator ChangeCoroutine(bool state)
    {
        Color newCol = currentCol;
        Color endCol = state ? onCol : offCol;
        float elapsedTime = 0;
        while (elapsedTime < fadeSpeed)
        {
            newCol = Color.Lerp(currentCol, endCol, elapsedTime / fadeSpeed);
            SetCover(newCol);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        SetCover(endCol);
    }

    void SetCover(Color col)
    {
        currentCol = col;
        tapCoverA.material.color = col;
        tapCoverB.material.color = col;
    }
}
