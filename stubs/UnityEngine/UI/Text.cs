// Stand-in for the Unity engine: Text keeps its string and font settings; widths are measured by a plain rule.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;
        private Font m_Font;
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value == null ? string.Empty : value; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        // Width of the longest line: half the font size for narrow characters, the full size for
        // wide ones (CJK and the like); rich-text tags take no room.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f, line = 0f;
                bool inTag = false;
                foreach (char c in m_Text)
                {
                    if (c == '\n')
                    {
                        widest = Mathf.Max(widest, line);
                        line = 0f;
                        continue;
                    }
                    if (c == '<') inTag = true;
                    if (!inTag)
                        line += c >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
                    if (c == '>') inTag = false;
                }
                return Mathf.Max(widest, line);
            }
        }
    }
}
