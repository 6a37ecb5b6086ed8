/*
 * Shows a smoothed frame time and frame rate in a UI Text, refreshed every half second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class fpsdisplay1 : MonoBehaviour
{

    public Text textui;

    float deltaTime = 0.0f;

    float fps;
    float msec;

    // Use this for initialization
    IEnumerator Start()
    {
        // Moves the average 10% of the way toward the latest frame time; for example, 0.02 toward
        // 0.03 gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        while (true)
        {
            msec = deltaTime * 1000.0f;
            // Frame rate is the reciprocal of the averaged frame time, so 0.02 s shows as 20.0 ms
            // and 50 fps.
            fps = 1.0f / deltaTime;
            textui.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            yield return new WaitForSeconds(0.5f);
        }


    }
    void Update()
    {
        // This per-frame update keeps the average current between the half-second redraws done in
        // Start.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
}
