// Stand-in for TextMeshPro's text components (TMPro): text and style state only, nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1 }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }

        // Measured as the UI Text stand-in does: no font, about half an em a character and 1.2 em a line.
        public float preferredHeight
        {
            get
            {
                var rt = rectTransform;
                if (string.IsNullOrEmpty(text)) return 0f;
                float width = rt != null ? rt.rect.width : 0f;
                int perLine = width > 0 ? Math.Max(1, (int)(width / (fontSize * 0.5f))) : int.MaxValue;
                int lines = 0;
                foreach (var line in text.Split('\n')) lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
                return lines * fontSize * 1.2f;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
