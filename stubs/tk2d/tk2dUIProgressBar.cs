// Stand-in for 2D Toolkit (tk2d): tk2dUIProgressBar. Value (0..1) drives the width of the clip
// rectangle of its clipped sprite, which src reads back to place a halo at the bar's end.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    /// <summary>The bar's sprite; its ClipRect is (0, 0, Value, 1).</summary>
    public tk2dClippedSprite clippedSpriteBar;

    [SerializeField]
    float percent;

    public float Value
    {
        get { return percent; }
        set
        {
            percent = Mathf.Clamp01(value);
            if (clippedSpriteBar != null)
                clippedSpriteBar.ClipRect = new Rect(0, 0, percent, 1);
        }
    }
}
