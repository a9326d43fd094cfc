using UnityEngine;

public class CloseDialogIfClicked : MonoBehaviour
{
    public GameObject Dialog;

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    void OnMouseUpAsButton()
    {
        // Clicks are ignored while the UI manager is disabled, which is the case during a dialog
        // show or close animation.
        if (tk2dUIManager.Instance.enabled)
        {
            GameUtils.CloseDialog(this.Dialog);
            SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
            SpriteFadeInOut.FadeOutAll();
        }
        
    }
}
