// Stands in for UnityEngine.UI.Text: the string, font and size it holds, and preferred sizes computed plainly
// from the text (a CJK character is one font size wide, any other half; rich-text tags take no room;
// lines wrap at the rect's width).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private bool m_RichText = true;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        /// <summary>
        /// Empty here; Unity's Text marks itself for rebuild when its font's texture changes.
        /// </summary>
        public void FontTextureChanged()
        {
        }

        private string PlainText
        {
            get { return m_RichText ? s_Tags.Replace(m_Text, "") : m_Text; }
        }

        private float CharWidth(char c)
        {
            return c >= '\u2E80' ? m_FontSize : m_FontSize * 0.5f;
        }

        private float LineWidth(string line)
        {
            float width = 0f;
            foreach (var c in line)
            {
                width += CharWidth(c);
            }
            return width;
        }

        public virtual float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (var line in PlainText.Split('\n'))
                {
                    width = Math.Max(width, LineWidth(line));
                }
                return width;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                var wrapWidth = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (var line in PlainText.Split('\n'))
                {
                    var width = LineWidth(line);
                    lines += wrapWidth > 0f && width > wrapWidth ? (int)Math.Ceiling(width / wrapWidth) : 1;
                }
                return lines * m_FontSize * m_LineSpacing;
            }
        }
    }
}
