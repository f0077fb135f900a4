// Stand-in for the Unity engine (UnityEngine.UI): InputField, written for this project's scripts.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        const string kEmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

        string m_Text = string.Empty;
        CharacterValidation m_CharacterValidation = CharacterValidation.None;

        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnValidateInput onValidateInput { get; set; }
        public InputType inputType { get; set; } = InputType.Standard;
        public LineType lineType { get; set; } = LineType.SingleLine;
        public char asteriskChar { get; set; } = '*';
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }

        public CharacterValidation characterValidation
        {
            get { return m_CharacterValidation; }
            set { if (m_CharacterValidation == value) return; m_CharacterValidation = value; }
        }

        public string text { get { return m_Text; } set { SetText(value, true); } }

        protected void SetText(string value, bool sendCallback)
        {
            if (m_Text == value) return;
            value = (value ?? string.Empty).Replace("\0", string.Empty);
            // Unity's InputField also has multi-line line types that keep newlines; this stub's
            // LineType has only SingleLine, so newlines and tabs are always removed here.
            if (lineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");

            // Unity cuts the text at characterLimit; this stub has no limit, so it keeps every
            // character the validator passes. For example, "12a3" under Integer becomes "123".
            if (onValidateInput != null || characterValidation != CharacterValidation.None)
            {
                var validator = onValidateInput ?? Validate;
                string result = string.Empty;
                for (int i = 0; i < value.Length; i++)
                {
                    char c = validator(result, result.Length, value[i]);
                    if (c != 0) result += c;
                }
                m_Text = result;
            }
            else
                m_Text = value;

            caretPosition = selectionAnchorPosition = selectionFocusPosition = m_Text.Length;
            if (sendCallback) onValueChanged.Invoke(m_Text);
            UpdateLabel();
        }

        protected char Validate(string text, int pos, char ch)
        {
            if (characterValidation == CharacterValidation.None || !enabled) return ch;
            switch (characterValidation)
            {
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                    if (pos == 0 && text.Length > 0 && text[0] == '-') return (char)0;
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0) return ch;
                    if ((ch == '.' || ch == ',') && characterValidation == CharacterValidation.Decimal && text.IndexOfAny(new[] { '.', ',' }) == -1) return ch;
                    break;
                case CharacterValidation.Alphanumeric:
                    if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
                    break;
                case CharacterValidation.Name:
                    if (char.IsLetter(ch))
                    {
                        if (char.IsLower(ch) && (pos == 0 || text[pos - 1] == ' ')) return char.ToUpper(ch);
                        if (char.IsUpper(ch) && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return char.ToLower(ch);
                        return ch;
                    }
                    bool nearSeparator = (pos > 0 && (text[pos - 1] == ' ' || text[pos - 1] == '\'')) || (pos < text.Length && (text[pos] == ' ' || text[pos] == '\''));
                    if (ch == '\'' && !text.Contains("'") && !nearSeparator) return ch;
                    if (ch == ' ' && pos != 0 && !nearSeparator) return ch;
                    break;
                case CharacterValidation.EmailAddress:
                    if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
                    if (ch == '@' && text.IndexOf('@') == -1) return ch;
                    if (kEmailSpecialCharacters.IndexOf(ch) != -1) return ch;
                    if (ch == '.')
                    {
                        char last = text.Length > 0 ? text[Math.Clamp(pos, 0, text.Length - 1)] : ' ';
                        char next = text.Length > 0 ? text[Math.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
                        if (last != '.' && next != '.') return ch;
                    }
                    break;
            }
            return (char)0;
        }

        protected void UpdateLabel()
        {
            if (textComponent != null) textComponent.text = inputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
            if (placeholder != null) placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }
    }
}
