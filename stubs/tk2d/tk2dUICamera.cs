// Stand-in for 2D Toolkit (tk2d): tk2dUICamera, the camera the UI items are clicked through.
// There is no rendering; what is kept is the gate: when a scene has UI cameras and every one of
// them is disabled (Village switches its camera off during a purchase), UI clicks do nothing.
using System.Collections.Generic;
using UnityEngine;

public class tk2dUICamera : MonoBehaviour
{
    static readonly List<tk2dUICamera> all = new List<tk2dUICamera>();

    static tk2dUICamera()
    {
        Engine.Resetting += () => all.Clear();
    }

    void Awake()
    {
        if (!all.Contains(this))
            all.Add(this);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    /// <summary>True unless UI cameras exist and none of them is active and enabled.</summary>
    public static bool AnyCameraAcceptsInput
    {
        get
        {
            all.RemoveAll(c => c == null);
            if (all.Count == 0)
                return true;
            foreach (var camera in all)
                if (camera.isActiveAndEnabled)
                    return true;
            return false;
        }
    }
}
