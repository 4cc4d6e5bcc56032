// Stand-in for TextMeshPro (TMPro): not TextMeshPro itself; a label that only holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
