/*
 * Help dialog with an image: Show sets the tk2d sprite by name, scales it uniformly by _scale
 * (default 1), shows the localized term and opens the dialog; the toggle stores the show-help
 * preference.
 */
using UnityEngine;
using TMPro;

public class formHelpVideo : MonoBehaviour {

    public TextMeshPro labelHelp;
    public tk2dSprite HelpImage;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show(string _video,string _text,float _scale = 1f)
    {
        HelpImage.SetSprite(_video);
        HelpImage.scale = new Vector3(_scale,_scale,_scale);
        labelHelp.text = I2.Loc.LocalizationManager.GetTermTranslation(_text);
        GameUtils.ShowDialog(gameObject, 0, true);
    }

    public void CloseHelpVideo()
    {
        GameUtils.CloseDialog(gameObject);
    }

    public void HelpToggle(tk2dUIToggleButton button)
    {
        Main.main.SaveData.ShowHelp = button.IsOn;
    }
}
