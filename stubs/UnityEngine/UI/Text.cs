// Stand-in for Unity's UnityEngine.UI Text and InputField (engine not available here): approximate glyph metrics, one quad per glyph, Unity's text events.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        [SerializeField] Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] bool m_RichText = true;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_BestFit;
        [SerializeField] int m_MinSize = 10;
        [SerializeField] int m_MaxSize = 40;
        [SerializeField] bool m_AlignByGeometry;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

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
        public bool supportRichText { get { return m_RichText; } set { if (m_RichText != value) { m_RichText = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public float lineSpacing { get { return m_LineSpacing; } set { if (m_LineSpacing != value) { m_LineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { if (m_BestFit != value) { m_BestFit = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; SetVerticesDirty(); } }
        public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; SetVerticesDirty(); } }
        public bool alignByGeometry { get { return m_AlignByGeometry; } set { m_AlignByGeometry = value; SetVerticesDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { if (m_HorizontalOverflow != value) { m_HorizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { if (m_VerticalOverflow != value) { m_VerticalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } } }

        public float pixelsPerUnit
        {
            get
            {
                Canvas c = canvas;
                return c != null ? c.scaleFactor : 1f;
            }
        }

        public override Texture mainTexture { get { return null; } }

        // Text as shown: rich text tags removed when rich text is on.
        string Plain { get { return m_RichText ? s_Tags.Replace(m_Text ?? "", "") : (m_Text ?? ""); } }

        // Height of one line: the font's line height scaled to fontSize, times lineSpacing.
        float LineHeight
        {
            get
            {
                Font f = m_Font != null ? m_Font : Font.Default;
                return f.lineHeight * (float)m_FontSize / Mathf.Max(1, f.fontSize) * m_LineSpacing;
            }
        }

        static float Width(string s, int size)
        {
            float w = 0f;
            foreach (char c in s) w += Font.GlyphWidth(c, size);
            return w;
        }

        // Splits into lines at '\n' and, when wrapping, at the last space that keeps a line within maxWidth.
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
            List<string> lines = Lines(m_HorizontalOverflow == HorizontalWrapMode.Wrap ? r.width : float.MaxValue);
            float lh = LineHeight;
            if (m_VerticalOverflow == VerticalWrapMode.Truncate)
            {
                int keep = Mathf.Max(0, Mathf.FloorToInt(r.height / Mathf.Max(lh, 1e-3f) + 1e-3f));
                if (lines.Count > keep) lines.RemoveRange(keep, lines.Count - keep);
            }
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

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }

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

        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }

        // Height of the lines after wrapping to the current width.
        public virtual float preferredHeight
        {
            get
            {
                float width = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : float.MaxValue;
                return Lines(width).Count * LineHeight;
            }
        }

        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] InputType m_InputType = InputType.Standard;
        [SerializeField] char m_AsteriskChar = '*';
        [SerializeField] CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] LineType m_LineType = LineType.SingleLine;
        [SerializeField] bool m_ReadOnly;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] OnValidateInput m_OnValidateInput;
        [SerializeField] protected string m_Text = string.Empty;
        protected int m_CaretPosition;
        protected int m_CaretSelectPosition;
        bool m_AllowInput;

        protected InputField() { }

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public OnValidateInput onValidateInput { get { return m_OnValidateInput; } set { m_OnValidateInput = value; } }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public char asteriskChar { get { return m_AsteriskChar; } set { m_AsteriskChar = value; UpdateLabel(); } }
        public bool isFocused { get { return m_AllowInput; } }
        public bool multiLine { get { return m_LineType != LineType.SingleLine; } }
        public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
        public InputType inputType { get { return m_InputType; } set { m_InputType = value; UpdateLabel(); } }
        public CharacterValidation characterValidation { get { return m_CharacterValidation; } set { m_CharacterValidation = value; } }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        // The content type sets line type, input type and validation, as in Unity.
        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                m_LineType = value == ContentType.Standard || value == ContentType.Autocorrected || value == ContentType.Custom ? m_LineType : LineType.SingleLine;
                m_InputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password
                    : value == ContentType.Autocorrected ? InputType.AutoCorrect : InputType.Standard;
                switch (value)
                {
                    case ContentType.IntegerNumber: case ContentType.Pin: m_CharacterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: m_CharacterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: m_CharacterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: m_CharacterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Custom: break;
                    default: m_CharacterValidation = CharacterValidation.None; break;
                }
                UpdateLabel();
            }
        }

        public int caretPosition
        {
            get { return m_CaretSelectPosition; }
            set { m_CaretPosition = m_CaretSelectPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        public int selectionAnchorPosition { get { return m_CaretPosition; } set { m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); } }
        public int selectionFocusPosition { get { return m_CaretSelectPosition; } set { m_CaretSelectPosition = Mathf.Clamp(value, 0, m_Text.Length); } }

        // Setting the text validates it, applies the character limit and raises onValueChanged when it changed.
        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        void SetText(string value, bool sendCallback)
        {
            if (value == null) value = "";
            value = value.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
            if (m_Text == value) return;
            if (m_OnValidateInput != null || m_CharacterValidation != CharacterValidation.None)
            {
                StringBuilder sb = new StringBuilder();
                int count = m_CharacterLimit > 0 ? Math.Min(m_CharacterLimit, value.Length) : value.Length;
                for (int i = 0; i < count; i++)
                {
                    char c = m_OnValidateInput != null ? m_OnValidateInput(sb.ToString(), sb.Length, value[i]) : Validate(sb.ToString(), sb.Length, value[i]);
                    if (c != 0) sb.Append(c);
                }
                value = sb.ToString();
            }
            else if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            m_CaretPosition = Mathf.Clamp(m_CaretPosition, 0, m_Text.Length);
            m_CaretSelectPosition = Mathf.Clamp(m_CaretSelectPosition, 0, m_Text.Length);
            if (sendCallback) SendOnValueChanged();
            UpdateLabel();
        }

        void SendOnValueChanged()
        {
            UISystemProfilerApi.AddMarker("InputField.value", this);
            if (m_OnValueChanged != null) m_OnValueChanged.Invoke(m_Text);
        }

        protected void SendOnSubmit()
        {
            UISystemProfilerApi.AddMarker("InputField.onSubmit", this);
            if (m_OnEndEdit != null) m_OnEndEdit.Invoke(m_Text);
        }

        // Character check for the built-in validations; 0 rejects the character.
        protected char Validate(string text, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.None:
                    return ch;
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    if (m_CharacterValidation == CharacterValidation.Decimal && (ch == '.' || ch == ',') && !text.Contains(".") && !text.Contains(","))
                        return ch;
                    return (char)0;
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                case CharacterValidation.Name:
                    if (char.IsLetter(ch)) return pos == 0 || text[pos - 1] == ' ' ? char.ToUpper(ch) : char.ToLower(ch);
                    return (ch == ' ' || ch == '\'') && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'' ? ch : (char)0;
                default:
                    return char.IsLetterOrDigit(ch) || "@.-_!#$%&'*+/=?^`{|}~".IndexOf(ch) >= 0 ? ch : (char)0;
            }
        }

        // Typing: inserts the validated characters at the caret, within the character limit.
        protected virtual void Append(string input)
        {
            if (m_ReadOnly || input == null) return;
            foreach (char c in input)
            {
                if (c >= ' ' || c == '\t' || ((c == '\n' || c == '\r') && m_LineType == LineType.MultiLineNewline)) Append(c);
            }
        }

        protected virtual void Append(char input)
        {
            if (m_ReadOnly || (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit)) return;
            int pos = Mathf.Clamp(Math.Min(m_CaretPosition, m_CaretSelectPosition), 0, m_Text.Length);
            int end = Mathf.Clamp(Math.Max(m_CaretPosition, m_CaretSelectPosition), 0, m_Text.Length);
            string kept = m_Text.Remove(pos, end - pos);
            if (m_OnValidateInput != null) input = m_OnValidateInput(kept, pos, input);
            else if (m_CharacterValidation != CharacterValidation.None) input = Validate(kept, pos, input);
            if (input == 0) return;
            m_Text = kept.Insert(pos, input.ToString());
            m_CaretPosition = m_CaretSelectPosition = pos + 1;
            SendOnValueChanged();
            UpdateLabel();
        }

        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_InputType == InputType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void ForceLabelUpdate() { UpdateLabel(); }

        public void MoveTextEnd(bool shift)
        {
            m_CaretSelectPosition = m_Text.Length;
            if (!shift) m_CaretPosition = m_CaretSelectPosition;
        }

        public void MoveTextStart(bool shift)
        {
            m_CaretSelectPosition = 0;
            if (!shift) m_CaretPosition = 0;
        }

        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable()) return;
            m_AllowInput = true;
        }

        // Ends editing and raises onEndEdit.
        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            SendOnSubmit();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null) m_Text = string.Empty;
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!isFocused) ActivateInputField();
            else DeactivateInputField();
        }

        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }
}
