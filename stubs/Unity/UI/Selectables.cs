// Stand-in for Unity UI's controls (UnityEngine.UI): Selectable, Button, Toggle, Slider, Scrollbar, Dropdown, InputField.
// State and events only: setting a value fires its event as Unity does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image
        {
            get => (m_TargetGraphic != null ? m_TargetGraphic : m_TargetGraphic = GetComponent<Image>()) as Image;
            set => m_TargetGraphic = value;
        }
        /// <summary>
        /// Unity's Select returns without selecting when EventSystem.current is null or is already
        /// selecting; this stub has neither check.
        /// </summary>
        public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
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
                // With an empty option list Unity leaves the value as it is and fires nothing;
                // here the value clamps to 0 and fires if it was not already 0.
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Password }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] Text m_TextComponent;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        int caret, anchor;

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        [Obsolete("onValueChange has been renamed to onValueChanged")]
        public OnChangeEvent onValueChange { get => onValueChanged; set => onValueChanged = value; }
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }
        public Text textComponent
        {
            get => m_TextComponent != null ? m_TextComponent : m_TextComponent = GetComponentInChildren<Text>();
            set => m_TextComponent = value;
        }

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                caret = Math.Min(caret, m_Text.Length);
                anchor = Math.Min(anchor, m_Text.Length);
                UpdateLabel();
                onValueChanged.Invoke(m_Text);
            }
        }

        public void SetTextWithoutNotify(string input) { m_Text = input ?? ""; UpdateLabel(); }

        public bool isFocused => EventSystem.current.currentSelectedGameObject == gameObject;
        public void ActivateInputField() => Select();
        public void ForceLabelUpdate() => UpdateLabel();

        public int caretPosition { get => caret; set { caret = anchor = Mathf.Clamp(value, 0, m_Text.Length); } }
        public int selectionAnchorPosition { get => anchor; set => anchor = Mathf.Clamp(value, 0, m_Text.Length); }
        public int selectionFocusPosition { get => caret; set => caret = Mathf.Clamp(value, 0, m_Text.Length); }

        public float preferredHeight => textComponent != null ? textComponent.preferredHeight : 0f;

        void UpdateLabel()
        {
            var label = textComponent;
            if (label != null) label.text = contentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
        }
    }
}
