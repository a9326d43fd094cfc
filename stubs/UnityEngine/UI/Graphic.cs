// Stand-in for UnityEngine.UI.Graphic, the base of uGUI images and TextMeshPro texts:
// it only holds the tint color (there is no renderer).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
