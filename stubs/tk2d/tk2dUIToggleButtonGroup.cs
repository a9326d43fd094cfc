// Stand-in for 2D Toolkit (tk2d): tk2dUIToggleButtonGroup, radio buttons. Exactly one of its
// toggle buttons is on once something is selected. A change of selection raises OnChange and
// sends SendMessageOnChangeMethodName (with the group as the argument) to sendMessageTarget.
using UnityEngine;

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    [SerializeField]
    tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];

    [SerializeField]
    int selectedIndex = -1;

    public GameObject sendMessageTarget;
    public string SendMessageOnChangeMethodName = "";

    public event System.Action<tk2dUIToggleButtonGroup> OnChange;

    bool selecting;

    /// <summary>The buttons in index order (the host fills this as the inspector would).</summary>
    public tk2dUIToggleButton[] ToggleBtns
    {
        get { return toggleBtns; }
        set
        {
            toggleBtns = value ?? new tk2dUIToggleButton[0];
            ClaimButtons();
        }
    }

    /// <summary>Index of the button that is on; -1 before anything is selected.</summary>
    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            ClaimButtons();
            Select(value);
        }
    }

    public tk2dUIToggleButton SelectedToggleButton
    {
        get
        {
            if (selectedIndex < 0 || selectedIndex >= toggleBtns.Length)
                return null;
            return toggleBtns[selectedIndex];
        }
    }

    void Awake()
    {
        ClaimButtons();
    }

    void OnEnable()
    {
        ClaimButtons();
    }

    // Makes every button report to this group (again after a copy, where it may point elsewhere).
    void ClaimButtons()
    {
        foreach (var button in toggleBtns)
            if (button != null)
                button.group = this;
    }

    // Called by a button of this group that was turned on (by a click or by code).
    internal void ButtonTurnedOn(tk2dUIToggleButton button)
    {
        if (selecting)
            return;
        int index = System.Array.IndexOf(toggleBtns, button);
        if (index >= 0)
            Select(index);
    }

    void Select(int index)
    {
        if (index < 0 || index >= toggleBtns.Length)
        {
            Debug.LogWarning("tk2dUIToggleButtonGroup " + name + ": SelectedIndex " + index + " is out of range (" + toggleBtns.Length + " buttons)");
            return;
        }
        bool changed = index != selectedIndex;
        selectedIndex = index;

        selecting = true;
        try
        {
            for (int i = 0; i < toggleBtns.Length; i++)
                if (toggleBtns[i] != null && i != index)
                    toggleBtns[i].IsOn = false;
            if (toggleBtns[index] != null)
                toggleBtns[index].IsOn = true;
        }
        finally
        {
            selecting = false;
        }

        if (changed)
        {
            if (OnChange != null)
                OnChange(this);
            if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnChangeMethodName))
                sendMessageTarget.SendMessage(SendMessageOnChangeMethodName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
