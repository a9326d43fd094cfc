using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    float updateInterval = 0.5f;
    
    float accum;
    int frames;
    
    float timeleft;
    
    public tk2dTextMesh Label;
    
    void Start()
    {
        timeleft = updateInterval;
    }
    
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous FPS, scaled by timeScale, so a paused game shows 0.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)

            Label.text = "" + (accum/frames).ToString("f2");
            // The average covers every frame in a window of roughly half a second.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
