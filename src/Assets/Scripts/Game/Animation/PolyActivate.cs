/*
 * Keeps a mesh invisible until the grid position of the SetBGColor's Timelord matches its
 * coordinates. It then fades the mesh in once and raises finished for other code to poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PolyActivate : MonoBehaviour
{
    public SetBGColor controls;
    public Vector2 coords;
    /// <summary>
    /// With onlyX set, only x is compared; with onlyY set, only y. With both set, no branch in
    /// Update can match, so the mesh never appears.
    /// </summary>
    public bool onlyY;
    public bool onlyX;
    bool active;
    [HideInInspector]public bool finished;

    MeshRenderer render;

    public float fadeSpeed = 1f;

    void Start()
    {
        render = GetComponent<MeshRenderer>();
        // Alpha zero hides the mesh until activation while keeping its inspector tint.
        var c = render.material.color;
        c.a = 0;
        render.material.color = c;
    }

    void Update()
    {
        if (!active && controls.allowCheck)
        {
            if ((!onlyY && !onlyX && controls.lord.pos == coords) ||
                (!onlyY && onlyX && controls.lord.pos.x == coords.x) ||
                (onlyY && !onlyX && controls.lord.pos.y == coords.y)
            )
            {
                // StartCoroutine runs Activate up to its first yield at once, so active is already
                // true and the fade is never started twice.
                StartCoroutine(Activate());
            }
        }
    }

    IEnumerator Activate()
    {
        active = true;
        Color newCol = render.material.color;
        float elapsedTime = 0;
        int currentAlpha = 0;
        int newAlpha = 1;
        // Alpha rises linearly from 0: with fadeSpeed 1 it is 0.25 after a quarter second. The
        // check after the yield and the lines after the loop pin it at exactly 1.
        while (elapsedTime < fadeSpeed)
        {
            newCol.a = Mathf.Lerp(currentAlpha, newAlpha, elapsedTime / fadeSpeed);
            render.material.color = newCol;
            elapsedTime += Time.deltaTime;
            yield return null;
            if(elapsedTime >= fadeSpeed)
            {
                newCol.a = newAlpha;
                render.material.color = newCol;
            }
        }
        newCol.a = newAlpha;
        render.material.color = newCol;
        finished = true;
    }
}
