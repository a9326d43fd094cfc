/*
 * Pulses an object's uniform scale between MinValue and MaxValue at Speed units per second. It
 * writes to the tk2dSprite's scale when one is present and to the transform otherwise.
 */
using UnityEngine;

public class ScaleUpDown : MonoBehaviour
{

    public tk2dSprite sprite;
    public Vector3 Scale;
    public bool Active = true;
    public float Speed = 1f;
    public float MinValue = 0.9f;
    public float MaxValue = 1f;
    public bool PadraoMin = false;
    /// <summary>
    /// 0 while growing, 1 while shrinking.
    /// </summary>
    private int UpDown = 0;
    void Awake()
    {
        sprite = gameObject.GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            // The starting scale is read from the same target that Update later writes to.
            Scale = sprite.scale;
        }
        else
        {
            Scale = transform.localScale;
        }
    }

    void Update()
    {
        // When inactive, Scale snaps to one bound each frame before the ramp below runs, so the
        // written value stays within one frame's step of that bound.
        if (!Active)
        {
            if (PadraoMin)
            {
                Scale = new Vector3(MinValue, MinValue, MinValue);
            }
            else
            {
                Scale = new Vector3(MaxValue, MaxValue, MaxValue);
            }
        }
        if (UpDown == 0)
        {
            Scale = new Vector3(Scale.x + (Time.deltaTime * Speed), Scale.y + (Time.deltaTime * Speed), Scale.z + (Time.deltaTime * Speed));
            // Only x is tested because all three axes move together. E.g. at Speed 1 from 0.9, x
            // passes 1 after about 0.1 seconds, is clamped and turns back.
            if (Scale.x > MaxValue)
            {
                Scale = new Vector3(MaxValue, MaxValue, MaxValue);
                UpDown = 1;
            }
        }
        else
        {
            Scale = new Vector3(Scale.x - (Time.deltaTime * Speed), Scale.y - (Time.deltaTime * Speed), Scale.z - (Time.deltaTime * Speed));
            if (Scale.x < MinValue)
            {
                Scale = new Vector3(MinValue, MinValue, MinValue);
                UpDown = 0;
            }
        }
        if (sprite != null)
        {
            sprite.scale = Scale;
        }
        else
        {
            transform.localScale = Scale;
        }
    }
}
