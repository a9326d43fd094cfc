/*
 * Shows a number in a TextMeshPro label. The first value set appears at once. Later changes count
 * from the previous value to the new one over 1 s with LeanTween. Each shown value is formatted
 * with StringFormat, or as its ceiling integer when StringFormat is empty.
 */
using UnityEngine;

public class labelCounter : MonoBehaviour
{
    private bool Started;
    public string StringFormat;
    public TMPro.TextMeshPro label;
    private float _oldvalue;
    private float _value;

    public float Value
    {
        set
        {
            // _oldvalue is the previous target, not the value on screen. A new value set mid-tween
            // starts a fresh tween from the last target.
            _oldvalue = _value;
            _value = value;
            if (!Started)
            {
                Started = true;
                updatelabel(_value);
            }
            else
            {
                // Setting the same value again starts no tween.
                if (_oldvalue != _value)
                    LeanTween.value(gameObject, updatelabel, _oldvalue, _value, 1.0f).setEase(LeanTweenType.easeInSine);
            }
        }
    }

    private void updatelabel(float shownValue)
    {
        if (StringFormat != string.Empty)
            label.text = string.Format(StringFormat, shownValue);
        else
            label.text = Mathf.CeilToInt(shownValue).ToString();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
