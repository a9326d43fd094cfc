// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's uGUI event system, which
// tracks the selected object. `current` is the first enabled one (null when the scene has
// none, as in Unity). Selecting an object that carries a TMP_InputField focuses that field.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.Resetting += () => systems.Clear();
        }

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
            if (selected == null)
                return;
            TMPro.TMP_InputField field = selected.GetComponent<TMPro.TMP_InputField>();
            if (field != null)
                field.ActivateInputField();
        }

        private void OnEnable()
        {
            if (!systems.Contains(this))
                systems.Add(this);
        }

        private void OnDisable()
        {
            systems.Remove(this);
        }
    }
}
