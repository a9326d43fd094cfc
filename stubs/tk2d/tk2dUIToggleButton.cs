// Stand-in for 2D Toolkit (tk2d): tk2dUIToggleButton and tk2dUIToggleControl (a check box).
// Clicking the item flips IsOn; inside a tk2dUIToggleButtonGroup a click only turns a button on
// and the group turns the others off. A change of IsOn raises OnToggle and sends
// SendMessageOnToggleMethodName (with the button as the argument) to the item's message target.
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    [SerializeField]
    bool isOn;

    public string SendMessageOnToggleMethodName = "";

    public event System.Action<tk2dUIToggleButton> OnToggle;

    // The group this button belongs to; set by the group itself.
    [System.NonSerialized]
    internal tk2dUIToggleButtonGroup group;

    // The item whose clicks are listened to (subscribed once, even when uiItem is set late).
    // Not copied into a clone: the clone subscribes to its own item.
    [System.NonSerialized]
    tk2dUIItem hookedItem;

    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn == value)
                return;
            isOn = value;
            if (OnToggle != null)
                OnToggle(this);
            DoSendMessage(SendMessageOnToggleMethodName, this);
            if (isOn && group != null)
                group.ButtonTurnedOn(this);
        }
    }

    protected void OnEnable()
    {
        HookItem();
    }

    protected void Start()
    {
        HookItem();
    }

    protected void OnDisable()
    {
        if (hookedItem != null)
            hookedItem.OnClick -= ItemClicked;
        hookedItem = null;
    }

    void HookItem()
    {
        if (uiItem == null)
            uiItem = GetComponent<tk2dUIItem>();
        if (uiItem == hookedItem)
            return;
        if (hookedItem != null)
            hookedItem.OnClick -= ItemClicked;
        hookedItem = uiItem;
        if (hookedItem != null)
            hookedItem.OnClick += ItemClicked;
    }

    void ItemClicked()
    {
        if (group != null)
            IsOn = true;
        else
            IsOn = !IsOn;
    }
}

/// <summary>A check box: a toggle button with a label in tk2d.</summary>
public class tk2dUIToggleControl : tk2dUIToggleButton
{
}
