/*
 * Sweeps a radial sprite's Value back and forth between 0 and 1, changing it by 0.01 each frame
 * and reversing at either end.
 */
using UnityEngine;
public class testScripts : MonoBehaviour
{
    public tk2dRadialSprite pgb_Radial;
    /// <summary>
    /// Defaults to false, so the sweep starts by decreasing; the step is per frame, so its speed
    /// depends on the frame rate.
    /// </summary>
    bool isRight;

    // Update is called once per frame
    void Update()
    {
        if (isRight)
        {
            pgb_Radial.Value += 0.01f;
            if (pgb_Radial.Value >= 1.0f)
            {
                isRight = false;
            }
        }
        else
        {
            pgb_Radial.Value -= 0.01f;
            if (pgb_Radial.Value <= 0.0f)
            {
                isRight = true;
            }
        }
    }
}
