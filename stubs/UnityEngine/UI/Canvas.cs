// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup (Unity's UI root and group
// fade; core UnityEngine types in Unity). A Canvas is only a parent for UI objects here; a
// CanvasGroup holds its alpha.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
