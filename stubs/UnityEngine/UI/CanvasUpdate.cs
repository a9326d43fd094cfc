// Stand-in for UnityEngine.UI.CanvasUpdate (the canvas rebuild stages); only TMPro's
// ITextElement (src/TMPro) names the type.
namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }
}
