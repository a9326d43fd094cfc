/*
 * Switches between out, over and disabled child objects for a tk2d UI item, based on hover and an
 * enabled flag. The hover events from uiItem set IsOver, which refreshes the visuals and notifies
 * listeners when the value changes.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIHoverDisabledItem")]
public class tk2dUIHoverDisabledItem : tk2dUIBaseItemControl
{
    public GameObject outStateGO;
    public GameObject overStateGO;
    public GameObject disabledStateGO;
    bool isOver = false;
    [SerializeField]
    private bool _enabled = true;

    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            _enabled = value;
            // Turning the collider off along with the flag stops Unity mouse events such as
            // OnMouseEnter from reaching the item.
            GetComponent<Collider>().enabled = _enabled;
            SetState();
        }
    }

    public void OnMouseEnter()
    {
        if(this.Enabled)
            SoundManager.PlaySFX(SoundManager.Load("sfx-mouse-hover"));
    }

    public event System.Action<tk2dUIHoverDisabledItem> OnToggleHover;

    public bool IsOver
    {
        get { return isOver; }
        set
        {
            // Only a real change fires the event and the message, so repeated hover reports do not
            // notify twice.
            if (isOver != value)
            {
                isOver = value;
                SetState();
                if (OnToggleHover != null)
                {
                    OnToggleHover( this );
                }
                DoSendMessage( SendMessageOnToggleHoverMethodName, this );
            }
        }
    }

    public string SendMessageOnToggleHoverMethodName = string.Empty;

    void Start()
    {
        SetState();
    }

    void OnEnable()
    {
        if (uiItem)
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one pair of
            // handlers attached across enable cycles.
            uiItem.OnHoverOver += HoverOver;
            uiItem.OnHoverOut += HoverOut;
        }
    }

    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnHoverOver -= HoverOver;
            uiItem.OnHoverOut -= HoverOut;
        }
    }

    void HoverOver()
    {
        IsOver = true;
    }

    void HoverOut()
    {
        IsOver = false;
    }

    public void SetState()
    {
        // Example: enabled and hovered activates only overStateGO; disabled activates only
        // disabledStateGO, whatever isOver holds.
        ChangeGameObjectActiveStateWithNullCheck(overStateGO, Enabled && isOver);
        ChangeGameObjectActiveStateWithNullCheck(outStateGO, Enabled && !isOver);
        ChangeGameObjectActiveStateWithNullCheck(disabledStateGO, !Enabled);
    }
}
