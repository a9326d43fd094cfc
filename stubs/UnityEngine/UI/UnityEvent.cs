// Stand-in for UnityEngine.Events.UnityEvent / UnityAction (Unity's inspector-wired event):
// listeners added in code, and persistent calls (a target object and a method name, as the inspector
// stores them; copied with the object by Instantiate). Invoke calls them in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string methodName;
    }

    [System.Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        [System.NonSerialized]
        private List<UnityAction> listeners;

        private List<UnityAction> Listeners
        {
            get { return listeners ?? (listeners = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            if (call != null)
                Listeners.Add(call);
        }

        /// <summary>The inspector's wiring: calls `methodName` on `target`'s scripts when invoked.</summary>
        public void AddPersistentListener(GameObject target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void Invoke()
        {
            foreach (PersistentCall p in persistentCalls.ToArray())
                if (p.target != null)
                    p.target.SendMessage(p.methodName, SendMessageOptions.DontRequireReceiver);
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (UnityAction call in Listeners.ToArray())
                call();
        }
    }
}
