// Stand-in for TMPro.TextMeshPro, the world-space TextMeshPro text component. As in Unity
// it comes with a MeshRenderer, whose `enabled` the scripts use to show or hide it.
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text
    {
    }
}
