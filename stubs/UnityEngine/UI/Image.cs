// Stand-in for UnityEngine.UI.Image: the sprite it shows and its color (from Graphic).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
