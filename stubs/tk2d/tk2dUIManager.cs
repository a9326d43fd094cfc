// Stand-in for 2D Toolkit (tk2d): tk2dUIManager, the UI input manager.
// Here it is only the switch that lets clicks through: while the manager exists and is disabled,
// tk2dUIItem.SimulateClick does nothing (GameUtils turns it off while a dialog animates).
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager instance;

    static tk2dUIManager()
    {
        Engine.Resetting += () => instance = null;
    }

    /// <summary>The manager of the running scenes: the last one awoken, else any one found.</summary>
    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<tk2dUIManager>();
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>False while a present manager is disabled: UI items then ignore clicks.</summary>
    public static bool AcceptsInput
    {
        get
        {
            var manager = Instance;
            return manager == null || manager.enabled;
        }
    }
}
