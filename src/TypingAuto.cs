/*
 * Shows a popup whose inputs, on confirm, overwrite the static TypingConfig values for the time
 * range, name prefix and shot percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class TypingAuto : MonoBehaviour
{
    [SerializeField]
    private Button btnAuto, btnOk;

    [SerializeField]
    private GameObject autoPopup;
    [SerializeField]
    private InputField ipfRandomStart;

    [SerializeField]
    private InputField ipfRandomEnd;

    [SerializeField]
    private InputField ipfPredicate;

    [SerializeField]
    private InputField ipfShotPercent;

    private bool _isShow = false;

    private void Start()
    {
        autoPopup.SetActive(false);
        btnAuto.onClick.AddListener(OnClickAuto);
        btnOk.onClick.AddListener(OnClickOk);
    }

    private void OnClickOk()
    {
        // int.Parse throws on empty or non-numeric text, which stops the method partway: earlier
        // fields stay written and the popup stays open.
        TypingConfig.TIME_START = int.Parse(ipfRandomStart.text);
        TypingConfig.TIME_END = int.Parse(ipfRandomEnd.text);
        TypingConfig.PRE_NAME = ipfPredicate.text;
        TypingConfig.SHOT_PERCENT = int.Parse(ipfShotPercent.text);
        autoPopup.SetActive(false);
        _isShow = false;
    }

    private void OnClickAuto()
    {
        // Toggles, so a second press closes the popup without applying any input.
        _isShow = !_isShow;
        autoPopup.SetActive(_isShow);
    }
}
