using UnityEngine.UI;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Interface for TMP Text Elements list used by the LayoutRebuilder Queue.
    /// </summary>
    public interface ITextElement
    {
        Material sharedMaterial { get; }

        void Rebuild(CanvasUpdate update);

        /// <summary>
        /// Same signature as UnityEngine.Object.GetInstanceID, so a Unity object already supplies
        /// it.
        /// </summary>
        int GetInstanceID();
    }

}
