/*
 * After Run records both positions, each frame moves this object by a tenth of targetPoint's
 * travel since then, so 50 units of target travel shift it 5.
 */
using UnityEngine;

public class BGParallax : MonoBehaviour
{
    public Transform targetPoint;

    private float amount = 0.1f;
    private bool running;
    private Vector3 startPos;
    private Vector3 targetStart;

    public void Run()
    {
        startPos = transform.position;
        targetStart = targetPoint.position;
        running = true;
    }

    private void Update()
    {
        if (running)
        {
            transform.position = startPos + (targetPoint.position - targetStart) * amount;
        }
    }
}
