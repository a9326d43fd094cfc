using UnityEngine;

public class IntroLabel : MonoBehaviour {

    public string AudioName;
    /// <summary>
    /// Time in seconds this label stays on screen, half-second fades included.
    /// </summary>
    public float Duration;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
