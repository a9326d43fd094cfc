// Stand-in for 2D Toolkit (tk2d): tk2dCamera. Only its zoom factor is used (BoardCamera pinch
// zoom); nothing is rendered, so the value is simply kept.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    [SerializeField]
    float zoomFactor = 1f;

    public float ZoomFactor
    {
        get { return zoomFactor; }
        set { zoomFactor = value; }
    }
}
