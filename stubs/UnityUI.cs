// Stand-in for Unity's UI and TextMesh Pro components: plain holders of colour and text.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text;
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
        public float fontSize;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
