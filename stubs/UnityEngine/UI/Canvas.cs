// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup (Unity's UI root and group
// fade; core UnityEngine types in Unity). A Canvas is only a parent for UI objects here; a
// CanvasGroup holds its alpha, kept between 0 and 1 as Unity keeps it.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        float a = 1f;
        public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
    }
}
