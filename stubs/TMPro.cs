// Stand-in for TextMeshPro's UI text: it only keeps its text. Not TextMeshPro's code.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
