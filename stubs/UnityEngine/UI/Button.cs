// Stand-in for UnityEngine.UI.Button: a uGUI button whose onClick listeners run when it is
// clicked (the host invokes onClick for `click NAME`; scene builders wire the inspector
// handlers with onClick.AddListener).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }
}
