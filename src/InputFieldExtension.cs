/*
 * Extension methods with matching bodies for TMP_InputField and the legacy InputField. AddText
 * inserts text at the caret and moves the caret after it, and SetCaretPosition focuses the field
 * and places the caret.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class TMP_InputFieldExtension
{
    /// <summary>
    /// Example: with text "abcd", caret 2 and msg "XY", the result is "abXYcd" with the caret at 4.
    /// On an empty field the text becomes msg and the caret goes to its end. The caret must lie
    /// within the text, or Substring throws.
    /// </summary>
    public static void AddText(this TMP_InputField txt, string msg)
    {
        string before = txt.text;
        int pos = txt.caretPosition;
        if (string.IsNullOrEmpty(txt.text))
        {
            before = msg;
            pos = msg.Length;
        }
        else
        {
            before = before.Substring(0, pos) + msg + before.Substring(pos);
            pos += msg.Length;
        }

        txt.text = before;
        // The field is focused before anchor and focus are set to the same index, which leaves the
        // caret there with nothing selected.
        txt.Select();
        txt.ActivateInputField();
        txt.selectionAnchorPosition = pos;
        txt.selectionFocusPosition = pos;
    }
    public static void SetCaretPosition(this TMP_InputField input, int pos)
    {
        // Failures are logged instead of thrown.
        try
        {
            input.Select();
            input.ActivateInputField();
            input.selectionAnchorPosition = pos;
            input.selectionFocusPosition = pos;
        }
        catch
        {
            Debug.Log("Dont set caret position");
        }
    }
}
public static class InputFieldExtension
{
    /// <summary>
    /// Same insertion and caret handling as the TMP_InputField version, for the legacy InputField.
    /// </summary>
    public static void AddText(this InputField txt, string msg)
    {
        string before = txt.text;
        int pos = txt.caretPosition;
        if (string.IsNullOrEmpty(txt.text))
        {
            before = msg;
            pos = msg.Length;
        }
        else
        {
            before = before.Substring(0, pos) + msg + before.Substring(pos);
            pos += msg.Length;
        }

        txt.text = before;
        txt.Select();
        txt.ActivateInputField();
        txt.selectionAnchorPosition = pos;
        txt.selectionFocusPosition = pos;
    }
    public static void SetCaretPosition(this InputField input, int pos)
    {
        try
        {
            input.Select();
            input.ActivateInputField();
            input.selectionAnchorPosition = pos;
            input.selectionFocusPosition = pos;
        }
        catch
        {
            Debug.Log("Dont set caret position");
        }
    }
}
