// Stand-in for Unity's UnityEngine.UI Text and InputField (engine not available here): approximate glyph metrics, one quad per glyph, Unity's text events.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        /// <summary>
        /// Matching tags are always removed and never styled in this stub; Unity renders bold,
        /// italic, size and color when rich text is enabled and leaves tags as text when it is off.
        /// </summary>
        static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        [SerializeField] Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        protected Text() { m_Font = Font.Default; }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value) return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public int fontSize { get { return m_FontSize; } set { if (m_FontSize != value) { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { if (m_FontStyle != value) { m_FontStyle = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment != value) { m_Alignment = value; SetVerticesDirty(); SetLayoutDirty(); } } }

        // Text as shown: rich text tags removed.
        string Plain { get { return s_Tags.Replace(m_Text ?? "", ""); } }

        // Height of one line: the font's line height scaled to fontSize.
        float LineHeight
        {
            get
            {
                Font f = m_Font != null ? m_Font : Font.Default;
                return f.lineHeight * (float)m_FontSize / Mathf.Max(1, f.fontSize);
            }
        }

        static float Width(string s, int size)
        {
            float w = 0f;
            foreach (char c in s) w += Font.GlyphWidth(c, size);
            return w;
        }

        // Splits into lines at '\n' and at the last space that keeps a line within maxWidth.
        List<string> Lines(float maxWidth)
        {
            List<string> lines = new List<string>();
            foreach (string para in Plain.Replace("\r", "").Split('\n'))
            {
                string rest = para;
                while (rest.Length > 0 && Width(rest, m_FontSize) > maxWidth)
                {
                    int fit = 0;
                    float w = 0f;
                    while (fit < rest.Length && w + Font.GlyphWidth(rest[fit], m_FontSize) <= maxWidth)
                    {
                        w += Font.GlyphWidth(rest[fit], m_FontSize);
                        fit++;
                    }
                    int brk = rest.LastIndexOf(' ', Math.Max(0, fit - 1), Math.Max(0, fit));
                    int cut = brk > 0 ? brk : Math.Max(1, fit);
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                lines.Add(rest);
            }
            return lines;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            if (m_Font == null) return;
            Rect r = GetPixelAdjustedRect();
            List<string> lines = Lines(r.width);
            float lh = LineHeight;
            int keep = Mathf.Max(0, Mathf.FloorToInt(r.height / Mathf.Max(lh, 1e-3f) + 1e-3f));
            if (lines.Count > keep) lines.RemoveRange(keep, lines.Count - keep);
            int col = (int)m_Alignment % 3, row = (int)m_Alignment / 3;
            float total = lines.Count * lh;
            float top = row == 0 ? r.yMax : row == 1 ? r.center.y + total * 0.5f : r.yMin + total;
            Color32 c = color;
            for (int li = 0; li < lines.Count; li++)
            {
                string line = lines[li];
                float w = Width(line, m_FontSize);
                float x = col == 0 ? r.xMin : col == 1 ? r.center.x - w * 0.5f : r.xMax - w;
                float yTop = top - li * lh, yBottom = yTop - m_FontSize;
                foreach (char ch in line)
                {
                    float gw = Font.GlyphWidth(ch, m_FontSize);
                    if (!char.IsWhiteSpace(ch))
                    {
                        int s = toFill.currentVertCount;
                        // Each quad maps the whole 0..1 texture range, not a glyph's place in a
                        // font atlas as Unity's text generator does.
                        toFill.AddVert(new Vector3(x, yBottom), c, new Vector2(0f, 0f));
                        toFill.AddVert(new Vector3(x, yTop), c, new Vector2(0f, 1f));
                        toFill.AddVert(new Vector3(x + gw, yTop), c, new Vector2(1f, 1f));
                        toFill.AddVert(new Vector3(x + gw, yBottom), c, new Vector2(1f, 0f));
                        toFill.AddTriangle(s, s + 1, s + 2);
                        toFill.AddTriangle(s + 2, s + 3, s);
                    }
                    x += gw;
                }
            }
        }

        // Width of the widest line without wrapping.
        public virtual float preferredWidth
        {
            get
            {
                float w = 0f;
                foreach (string line in Lines(float.MaxValue)) w = Mathf.Max(w, Width(line, m_FontSize));
                return w;
            }
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] int m_CharacterLimit;
        /// <summary>
        /// Nothing here invokes onEndEdit; Unity raises it when editing ends.
        /// </summary>
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;

        protected InputField() { }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        // Setting the text (single line) applies the character limit and raises onValueChanged when it changed.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == null) value = "";
                // Newlines and tabs are always removed and no character validation runs here;
                // Unity removes them only for single-line fields and validates by content type.
                value = value.Replace("\0", string.Empty).Replace("\n", "").Replace("\t", "");
                if (m_Text == value) return;
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value) return;
                m_Text = value;
                UISystemProfilerApi.AddMarker("InputField.value", this);
                if (m_OnValueChanged != null) m_OnValueChanged.Invoke(m_Text);
            }
        }

        // Editing needs a text component, which nothing here assigns, so a click or submit starts no edit.
        public virtual void OnPointerClick(PointerEventData eventData) { }

        /// <summary>
        /// InputField doesn't declare ISubmitHandler in this stub, so the event system never calls
        /// OnSubmit, unlike Unity's.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) { }
    }
}
