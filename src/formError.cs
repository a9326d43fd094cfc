/*
 * Error dialog: Awake stores this instance in a static field, and Show sets the message text and
 * then opens the dialog.
 */
using UnityEngine;
using TMPro;

public class formError : MonoBehaviour {

    public static formError instance;

    public TextMeshPro message;

    void Awake()
    {
        instance = this;
    }
    
    // Update is called once per frame
    void Update () {
	
	}

    public void Show(string text)
    {
        message.text = text;
        GameUtils.ShowDialog(gameObject);
    }
}
