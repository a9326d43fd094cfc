/*
 * Help dialog: Show looks up the given term in the localization table and opens the dialog.
 * Closing it also fades out every SpriteFadeInOut, and the toggle stores the show-help preference
 * in SaveData.
 */
using UnityEngine;
using TMPro;

public class formHelp : MonoBehaviour {

    public TextMeshPro labelHelp;

    public SpriteFadeInOut ArrowTaskBar;
    public SpriteFadeInOut ArrowShuffle;
    public SpriteFadeInOut ArrowRotate;
    public SpriteFadeInOut ArrowTimer;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show(string _text)
    {
        labelHelp.text = I2.Loc.LocalizationManager.GetTermTranslation(_text);
        GameUtils.ShowDialog(gameObject, 0, true);
    }

    public void CloseHelpVideo()
    {
        GameUtils.CloseDialog(gameObject);
        SpriteFadeInOut.FadeOutAll();
    }

    public void HelpToggle(tk2dUIToggleButton button)
    {
        Main.main.SaveData.ShowHelp = button.IsOn;
    }
}
