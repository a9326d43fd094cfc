// Stand-in for TMPro.TextMeshProUGUI, the uGUI (canvas) TextMeshPro text component.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
