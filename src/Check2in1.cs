using UnityEngine;

/// <summary>
/// This behaviour has no logic.
/// </summary>
public class Check2in1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
