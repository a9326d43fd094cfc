/*
 * Replaces a label's text in Awake with its I2 localization, using the text authored on the label
 * as the term key.
 */
using UnityEngine;

public class TranslateLabel : MonoBehaviour {
    private tk2dTextMesh label;
    private TMPro.TextMeshPro labelTMP;
    private string tagText;
       
	void Awake()
    {

        label = GetComponent<tk2dTextMesh>();
        labelTMP = GetComponent<TMPro.TextMeshPro>();
        // A tk2dTextMesh takes precedence; otherwise the object is expected to carry a
        // TextMeshPro.
        if (label)
        {
            tagText = label.text;
            label.text = I2.Loc.LocalizationManager.GetTermTranslation(tagText);
            
        }
        else
        {
            tagText = labelTMP.text;
            labelTMP.text = I2.Loc.LocalizationManager.GetTermTranslation(tagText);
        }
	}
    
}
