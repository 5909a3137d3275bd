/*
 * On click, sends this object's TMP text to UIChat.OnClickEmoji; it needs a TMP_Text and a Button
 * on the same GameObject.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FillTextInput : MonoBehaviour
{
    private TMP_Text textMeshPro;
    private Button btn;
    
    private void Awake()
    {
        textMeshPro = GetComponent<TMP_Text>();
        btn = GetComponent<Button>();
        // Listeners are cleared before adding, so only this handler runs.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(OnClickButton);
    }

    private void OnClickButton()
    {
        UIChat.OnClickEmoji?.Invoke(textMeshPro.text);
    }
}
