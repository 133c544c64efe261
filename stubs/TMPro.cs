// Stand-in for TextMeshPro's UI text: only the text it shows.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
