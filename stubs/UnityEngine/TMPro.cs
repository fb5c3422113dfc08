// Stand-in for the Unity engine (TMPro): text components as plain data.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
