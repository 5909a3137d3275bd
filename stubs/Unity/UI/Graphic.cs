// Stand-in for Unity UI graphics (UnityEngine.UI): Graphic, Image, RawImage, Text and the outline effects keep their state; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public override void SetNativeSize()
        {
            if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
        /// <summary>
        /// Unity measures this with the font's glyphs; here TextLayout estimates it and ignores
        /// font and fontStyle. For example 11 characters at fontSize 20 in a rect 100 wide fit 10
        /// to a line, so 2 lines, 2 × 20 × 1.2 = 48.
        /// </summary>
        public float preferredHeight => TextLayout.PreferredHeight(text, fontSize, rectTransform);
    }

    // Text measure without a font: about half an em a character, 1.2 em a line, wrapped at the rect's width.
    static class TextLayout
    {
        public static float PreferredHeight(string text, float fontSize, RectTransform rt)
        {
            if (string.IsNullOrEmpty(text)) return 0f;
            float width = rt != null ? rt.rect.width : 0f;
            int perLine = width > 0 ? Math.Max(1, (int)(width / (fontSize * 0.5f))) : int.MaxValue;
            int lines = 0;
            foreach (var line in text.Split('\n'))
                lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
            return lines * fontSize * 1.2f;
        }
    }

    public class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }

    public class Outline : Shadow { }
}
