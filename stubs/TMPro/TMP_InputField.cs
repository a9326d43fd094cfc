// Stand-in for TMPro.TMP_InputField, TextMeshPro's uGUI text box: its text and keyboard
// focus. `Focused` is the field that last took focus (ActivateInputField or Select while
// active); the host's `type TEXT` command types into it. A field loses focus when disabled.
using UnityEngine;
using UnityEngine.EventSystems;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        private string m_Text = string.Empty;

        static TMP_InputField()
        {
            Engine.Resetting += () => Focused = null;
        }

        public static TMP_InputField Focused { get; private set; }

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public void ActivateInputField()
        {
            if (enabled && gameObject.activeInHierarchy)
                Focused = this;
        }

        // As a uGUI Selectable: becomes the event system's selected object (which focuses
        // the field); without an event system it takes the focus itself.
        public void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
            else
                ActivateInputField();
        }

        private void OnDisable()
        {
            if (Focused == this)
                Focused = null;
        }
    }
}
