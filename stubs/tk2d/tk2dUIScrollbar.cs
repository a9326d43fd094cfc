// Stand-in for 2D Toolkit (tk2d): tk2dUIScrollbar, a slider (the options' volume sliders).
// There is no thumb to drag: the host sets Value directly. A change raises OnScroll.
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour
{
    [SerializeField]
    float value;

    public event System.Action<tk2dUIScrollbar> OnScroll;

    /// <summary>Position of the slider, 0..1 (clamped).</summary>
    public float Value
    {
        get { return value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == this.value)
                return;
            this.value = clamped;
            if (OnScroll != null)
                OnScroll(this);
        }
    }
}
