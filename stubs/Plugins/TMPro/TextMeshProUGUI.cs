// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): a UI graphic that holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
    }
}
