// Stand-in for TextMesh Pro: a UI text's string and color, which the host prints.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
