using UnityEngine;

/// <summary>
/// The position is captured in Awake, before GameUtils slides the dialog around.
/// </summary>
public class UISaveOriginalPosition : MonoBehaviour
{
    public Vector3 OriginalPosition;
    public bool Ready;
    public Vector3 ClickPosition;

	// Use this for initialization
	void Awake ()
    {
        // Setting Ready ahead of time keeps a preset OriginalPosition from being overwritten.
        if (!this.Ready)
        {
            this.OriginalPosition = this.gameObject.transform.position;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void BackToOriginalPosition()
    {
        this.gameObject.transform.position = this.OriginalPosition;
    }
}
