// A shake is a very rapid change of acceleration

using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class ShakeDetection : MonoBehaviour
{
    private const float accelerometerUpdateInterval = 1.0f / 60.0f;

    private const float lowPassKernelWidthInSeconds = 1.0f;

    /// <summary>
    /// With 60 Hz samples and a 1 s kernel the factor is 1/60, so each frame moves the smoothed
    /// value 1/60 of the way to the new reading.
    /// </summary>
    private readonly float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds; // tweakable
    
    private Vector3 lowPassValue = Vector3.zero;

    private Vector3 acceleration;

    private Vector3 deltaAcceleration;

    private float shakeDetectionThreshold = 2.0f;

    public float LastShakeTickCount = 0.0f;

    public Action OnShake;

    // Use this for initialization
    void Start()
    {
        // The threshold is squared once so that Update can compare it against sqrMagnitude: 2.0
        // becomes 4.0, which means a deviation of length 2 or more.
        shakeDetectionThreshold *= shakeDetectionThreshold;

        lowPassValue = Input.acceleration;
    }

    // Update is called once per frame
    void Update()
    {
        acceleration = Input.acceleration;
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, this.lowPassFilterFactor);
        deltaAcceleration = acceleration - lowPassValue;

        LastShakeTickCount += Time.deltaTime;
        
        // LastShakeTickCount counts seconds since the last shake, so a shake is reported at most
        // once per second.
        if(deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && LastShakeTickCount > lowPassKernelWidthInSeconds)
        {
            LastShakeTickCount = 0;
            Debug.Log("Shake event detected at time " + Time.time);
            if(OnShake != null)
                OnShake();
        }
    }
}
