/*
 * Toggles an on-screen keyboard with two buttons that swap visibility, and animates the keyboard
 * content's scale with DOTween over half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SuggestionKeyboard : MonoBehaviour
{
    [SerializeField]
    private GameObject                      m_content;
    [SerializeField]
    private Transform                       m_keyboardContent;
    [SerializeField]
    private Button                          m_onButton;
    [SerializeField]
    private Button                          m_offButton;
    
    // --------------------------------

    private void Start()
    {
        m_onButton.onClick.AddListener(ShowKeyboard);
        m_offButton.onClick.AddListener(HideKeyboard);
    }

    private void ShowKeyboard()
    {
        m_onButton.gameObject.SetActive(false);
        m_offButton.gameObject.SetActive(true);

        // Any running tween is killed first so quick toggles don't compete; showing scales to 0.75
        // on both axes.
        m_keyboardContent.DOKill();
        m_keyboardContent.DOScale(Vector2.one * .75f, .5f);
    }

    private void HideKeyboard()
    {
        m_offButton.gameObject.SetActive(false);
        m_onButton.gameObject.SetActive(true);

        m_keyboardContent.DOKill();
        // Hiding collapses only the X axis to 0, and Y stays at 0.75.
        m_keyboardContent.DOScale(new Vector2(0, .75f), .5f);
    }
}
