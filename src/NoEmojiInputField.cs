using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class NoEmojiInputField : MonoBehaviour
{
    private InputField inputField;

    void Awake()
    {
        // Lấy component InputField trên GameObject này
        inputField = GetComponent<InputField>();
        
        // Đăng ký sự kiện khi giá trị thay đổi
        inputField.onValueChanged.AddListener(OnInputFieldValueChanged);
    }

    /// <summary>
    /// Strips every UTF-16 surrogate, which removes all characters above U+FFFF, not only emoji.
    /// Setting text raises onValueChanged again; the second pass finds nothing to strip.
    /// </summary>
    private void OnInputFieldValueChanged(string newValue)
    {
        // Định nghĩa biểu thức chính quy để loại bỏ emoji
        string emojiPattern = @"[\uD800-\uDFFF]"; // Loại bỏ surrogates

        // Loại bỏ emoji khỏi giá trị của InputField
        string noEmojiValue = Regex.Replace(newValue, emojiPattern, "");
        
        // Cập nhật giá trị của InputField
        inputField.text = noEmojiValue;
    }
}
