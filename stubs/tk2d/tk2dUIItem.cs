// Stand-in for 2D Toolkit (tk2d): tk2dUIItem, a clickable UI item (a button).
// There is no pointer hit-testing: the host presses an item by calling SimulateClick (or
// SimulateDown, then SimulateRelease a few frames later). A press raises the C# events and sends
// the inspector-wired messages to sendMessageTarget with the item as the argument.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    /// <summary>The object that receives the SendMessageOn... messages (none when null).</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    public event System.Action OnClick;
    public event System.Action<tk2dUIItem> OnDownUIItem;
    public event System.Action<tk2dUIItem> OnReleaseUIItem;

    // Raised by pointer hovering in tk2d; the console host has no hover, so they stay silent.
    public event System.Action OnHoverOver;
    public event System.Action OnHoverOut;

    bool isPressed;

    /// <summary>
    /// True when a press would reach this item: the UI manager (if any) is enabled, some UI camera
    /// is enabled (if there are any), the object is active, and its collider (if any) is enabled.
    /// </summary>
    public bool CanBePressed
    {
        get
        {
            if (!tk2dUIManager.AcceptsInput || !tk2dUICamera.AnyCameraAcceptsInput)
                return false;
            if (!gameObject.activeInHierarchy)
                return false;
            var itemCollider = GetComponent<Collider>();
            if (itemCollider != null && !itemCollider.enabled)
                return false;
            return true;
        }
    }

    /// <summary>Presses and releases the item: down, release, click. Returns false if ignored.</summary>
    public bool SimulateClick()
    {
        if (!SimulateDown())
            return false;
        SimulateRelease();
        return true;
    }

    /// <summary>Presses the item (OnDownUIItem). Returns false if ignored.</summary>
    public bool SimulateDown()
    {
        if (!CanBePressed)
            return false;
        isPressed = true;
        if (OnDownUIItem != null)
            OnDownUIItem(this);
        return true;
    }

    /// <summary>
    /// Releases a pressed item over itself: OnReleaseUIItem, then the click event and message.
    /// Returns false if the item was not pressed or a press could not reach it now.
    /// </summary>
    public bool SimulateRelease()
    {
        if (!isPressed)
            return false;
        isPressed = false;
        if (!CanBePressed)
            return false;

        if (OnReleaseUIItem != null)
            OnReleaseUIItem(this);

        // The click belongs to the same press, so it follows even if a release handler has
        // hidden the item (e.g. by closing its dialog).
        if (OnClick != null)
            OnClick();
        DoSendMessage(SendMessageOnClickMethodName);
        return true;
    }

    void DoSendMessage(string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
    }

    void OnDisable()
    {
        isPressed = false;
    }
}
