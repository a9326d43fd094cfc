// Stand-in for 2D Toolkit (tk2d): tk2dUIBaseItemControl, the base of the UI controls that sit on
// top of a tk2dUIItem (src's tk2dUIHoverDisabledItem derives from it), and tk2dUIHoverItem.
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
    /// <summary>The item whose presses drive this control; also gives the message target.</summary>
    public tk2dUIItem uiItem;

    /// <summary>Sends a message to the item's sendMessageTarget, with parameter as argument.</summary>
    protected void DoSendMessage(string methodName, object parameter)
    {
        if (uiItem == null || string.IsNullOrEmpty(methodName))
            return;
        var target = uiItem.sendMessageTarget;
        if (target != null)
            target.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Activates or deactivates go when it is set, and only when the state changes.</summary>
    protected static void ChangeGameObjectActiveStateWithNullCheck(GameObject go, bool isActive)
    {
        if (go != null && go.activeSelf != isActive)
            go.SetActive(isActive);
    }
}

/// <summary>A button with hover art in tk2d; src only reaches its item.</summary>
public class tk2dUIHoverItem : tk2dUIBaseItemControl
{
}
