/*
 * Drives a progress panel made of a tint, a bar whose height tracks goal progress, three gold
 * markers that pop in and a slider for the turn count. Callers push values through SetGUICol,
 * RefreshGoal and RefreshTime. Each of these starts a short coroutine that eases a colour, scale
 * or position along an AnimationCurve over a fixed duration, then snaps to the exact target on the
 * last frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressGUI : MonoBehaviour
{
    //--------
    // REFS |--------------------
    //--------

    public MeshRenderer baseTexRenderer;
    public Transform progressT;
    public Transform goldA;
    public Transform goldB;
    public Transform goldC;
    public Transform moverT; // time mover
    
    // speed value of each animation func
    float progressSpeed = 0.3f;
    float goldSpeed = 0.5f;
    float moverSpeed = 0.2f;
    float rainbowSpeed = 0.6f;

    // animationcurves for smoothing
    public AnimationCurve progressCurve;
    public AnimationCurve goldCurve;
    public AnimationCurve moverCurve;

    //-------------
    // Coll Refs |-----------------
    //-------------

    // runtime init refs
    private float goalL;
    private float goldL;
    /// <summary>
    /// Totals are kept as floats so that currentGoal / goal divides in floating point.
    /// </summary>
    private float goal;
    private float gold;

    // refs for lerp funcs
    bool firstColSet;
    IEnumerator lerpGUIColCoroutine;

    // GUI Colour
    public void SetGUICol(Color col)
    {
        // The first colour is applied instantly so the panel does not fade from its material's
        // starting colour; later colours fade.
        if(!firstColSet)
        {
            baseTexRenderer.material.color = col;
            firstColSet = true;
        }
        else
        {
            // Stopping the running fade keeps two coroutines from writing the colour at once; the
            // new fade starts from the partly faded colour.
            if(lerpGUIColCoroutine != null)
                StopCoroutine(lerpGUIColCoroutine);

            lerpGUIColCoroutine = LerpGUICol(col);
            StartCoroutine(lerpGUIColCoroutine);
        }
    }
    IEnumerator LerpGUICol(Color nCol)
    {
        float elapsedTime = 0;
        Color cCol = baseTexRenderer.material.color;
        while(elapsedTime < rainbowSpeed)
        {
            // Eases with progressCurve, the same curve the bar uses.
            baseTexRenderer.material.color = Color.Lerp(cCol, nCol, progressCurve.Evaluate(elapsedTime / rainbowSpeed));
            elapsedTime += Time.deltaTime;
            yield return null;
            if(elapsedTime >= rainbowSpeed)
            {
                baseTexRenderer.material.color = nCol;
            }
        }
    }

    // RUN TIME REFRESH
    public void RefreshGoal(int goalAmount, int goalCurrent, int goldAmount, int goldCurrent)
    {
        goal = goalAmount;
        gold = goldAmount;
        if (goalL != goalCurrent)
        {
            goalL = goalCurrent;
            StartCoroutine(RefreshGoal(goalCurrent));
        }
        if (goldL != goldCurrent)
        {
            goldL = goldCurrent;
            RefreshGold(goldCurrent);
        }
    }

    IEnumerator RefreshGoal(int currentGoal)
    {
        // Example: 3 of 12 gives a y-scale of 0.25. A goal of 0 gives an infinite or NaN height.
        float height = currentGoal/goal;
        float elapsedTime = 0;
        Vector3 currentScale = progressT.localScale;
        Vector3 newScale = new Vector3(1, height, 1);
        while(elapsedTime < progressSpeed)
        {
            progressT.localScale = Vector3.Lerp(currentScale, newScale, progressCurve.Evaluate(elapsedTime / progressSpeed));
            elapsedTime += Time.deltaTime;
            yield return null;
            if(elapsedTime >= progressSpeed)
            {
                progressT.localScale = newScale;
            }
        }
    }
    void RefreshGold(int currentGold)
    {
        // Reaching the total always pops goldC, even when that total is 1 or 2. Otherwise counts 1
        // and 2 pop goldA and goldB, and other values show nothing.
        if (currentGold == gold)
        {
            StartCoroutine(GoldScale(goldC));
        }
        else
        {
            if (currentGold == 1)
                StartCoroutine(GoldScale(goldA));

            if (currentGold == 2)
                StartCoroutine(GoldScale(goldB));
        }
    }

    public void RefreshTime(int turn, int maxTurn, int minTurn)
    {
        // Maps turn linearly onto x, from -30 at minTurn to 30 at maxTurn. For example, min 2, max
        // 12 and turn 7 give 5/10*60-30 = 0. When max equals min, the slider goes to 30.
        float adjustedHighestPoint = maxTurn - minTurn;
        float adjustedMoveAmount = turn - minTurn;
        float finalAmount = 30;

        if (adjustedHighestPoint != 0)
            finalAmount = (adjustedMoveAmount / adjustedHighestPoint) * 60 - 30;

        StartCoroutine(MoveSlider(finalAmount));
    }

    IEnumerator GoldScale(Transform obj)
    {
        float elapsedTime = 0;
        // Each marker grows from flat (y scale 0) to full size, whatever its scale was before.
        Vector3 currentScale = new Vector3(1, 0, 1);
        Vector3 newScale = new Vector3(1, 1, 1);
        while(elapsedTime < goldSpeed)
        {
            obj.localScale = Vector3.Lerp(currentScale, newScale, goldCurve.Evaluate(elapsedTime / goldSpeed));
            elapsedTime += Time.deltaTime;
            yield return null;
            if(elapsedTime >= goldSpeed)
            {
                obj.localScale = newScale;
            }
        }
    }

    IEnumerator MoveSlider(float currentValue)
    {
        float elapsedTime = 0;
        Vector3 currentPos = moverT.localPosition;
        // Only x moves; y and z keep their current local values.
        Vector3 newPos = new Vector3(currentValue, currentPos.y, currentPos.z);
        while(elapsedTime < moverSpeed)
        {
            moverT.localPosition = Vector3.Lerp(currentPos, newPos, moverCurve.Evaluate(elapsedTime / moverSpeed));
            elapsedTime += Time.deltaTime;
            yield return null;
            if(elapsedTime >= moverSpeed)
            {
                moverT.localPosition = newPos;
            }
        }
    }
}
