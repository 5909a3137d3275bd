// Stand-in for TextMeshPro's input field and dropdown (TMPro): text, caret and selection state with their events, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Password }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected ContentType m_ContentType;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        int caret, anchor;

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        void SetText(string value, bool notify)
        {
            value ??= "";
            if (m_Text == value) return;
            m_Text = value;
            caret = Math.Min(caret, m_Text.Length);
            anchor = Math.Min(anchor, m_Text.Length);
            if (m_TextComponent != null) m_TextComponent.text = contentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            if (notify) onValueChanged.Invoke(m_Text);
        }

        public void ActivateInputField() => Select();

        public int caretPosition { get => caret; set { caret = anchor = Mathf.Clamp(value, 0, m_Text.Length); } }
        public int selectionAnchorPosition { get => anchor; set => anchor = Mathf.Clamp(value, 0, m_Text.Length); }
        public int selectionFocusPosition { get => caret; set => caret = Mathf.Clamp(value, 0, m_Text.Length); }

        // Applies one keyboard event as typing would: backspace/delete remove the selection or one character, a character is inserted at the caret.
        public void ProcessEvent(Event e)
        {
            if (e == null) return;
            int from = Math.Min(caret, anchor), to = Math.Max(caret, anchor);
            // Only backspace, delete and typed characters act here, while TextMeshPro's field also
            // handles arrows, shortcuts and Return.
            if (e.keyCode == KeyCode.Backspace || e.keyCode == KeyCode.Delete)
            {
                if (from == to)
                {
                    if (e.keyCode == KeyCode.Backspace && from > 0) from--;
                    else if (e.keyCode == KeyCode.Delete && to < m_Text.Length) to++;
                }
                if (from == to) return;
                var rest = m_Text.Remove(from, to - from);
                caret = anchor = from;
                text = rest;
                caret = anchor = from;
            }
            else if (e.character != '\0' && e.character != '\n' && e.character != '\t')
            {
                var next = m_Text.Remove(from, to - from).Insert(from, e.character.ToString());
                text = next;
                caret = anchor = from + 1;
            }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        // Nothing is drawn, so the option list is never open and there is nothing to hide.
        public bool IsExpanded => false;
        public void Hide() { }
    }
}
