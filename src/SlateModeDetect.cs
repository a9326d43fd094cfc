/*
 * Holds a static currentMode that is set to SlateTabletMode when the component wakes and again on
 * every frame.
 */
using UnityEngine;

public class SlateModeDetect : MonoBehaviour {

    public enum SystemMetric
    {
        SM_CONVERTABLESLATEMODE = 0x2003,
        SM_SYSTEMDOCKED = 0x2004,
        SM_TABLETPC = 0x0056
    }

    public enum ConvertibleMode
    {
        LaptopDockedMode = 0,
        SlateTabletMode = 1,
    }

    public static ConvertibleMode currentMode;

	// Use this for initialization
	public void Awake () {
        // Calling Update from Awake sets currentMode before any Start method reads it.
        Update();
	}
	
	// Update is called once per frame
	void Update () {
            currentMode = ConvertibleMode.SlateTabletMode;
    }
}
