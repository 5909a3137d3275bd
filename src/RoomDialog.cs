/*
 * Shows an NPC dialog with an avatar, a name, text and up to four buttons, filled from a
 * RoomDetail. Show sets the content, activates the panel and rebinds each button to the given
 * callbacks. The certificate buttons are optional and skipped when unassigned. The stored
 * RoomDetail lets ShowDialogListRoom and ShowDialogCreateRoom swap the text later without another
 * Show call.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RoomDialog : MonoBehaviour
{
    [SerializeField] private Button btnYes;
    [SerializeField] private Button btnNo;
    [SerializeField] private Button btnCertificatePractice;
    [SerializeField] private Button btnCertificateCompetition;
    [SerializeField] private Image imgAvatar;
    [SerializeField] private TMP_Text txtDetail;
    [SerializeField] private TMP_Text txtNPCName;

    /// <summary>
    /// This holds the detail from the latest Show call. It is null until Show runs, and the
    /// text-swapping methods do nothing while it is null.
    /// </summary>
    private RoomDetail _detail;

    /// <summary>
    /// Each call removes earlier listeners before adding new ones, so repeated Show calls do not stack
    /// up callbacks on the same buttons.
    /// </summary>
    public void Show(RoomDetail detail, System.Action onClickYes, System.Action onClickNo, string txtBtnYes = "Có", string txtBtnNo = "Không", System.Action onClickCertificatePractice = null, string txtBtnCertificatePractice ="Thi thử", System.Action onClickCertificateCompetition = null, string txtBtnCertificateCompetition = "Thi chứng chỉ")
    {
        imgAvatar.sprite = detail.dialogAvatarSprite;
        // SetNativeSize resizes the image to the sprite's own pixel size.
        imgAvatar.SetNativeSize();
    
        txtDetail.text = detail.dialogContent;
        txtNPCName.text = detail.dialogAvatarName;

        _detail = detail;
        gameObject.SetActive(true);
        btnYes.onClick.RemoveAllListeners();
        btnNo.onClick.RemoveAllListeners();
        // Wrapping each callback in a lambda lets null callbacks pass; the button then does
        // nothing when clicked.
        btnYes.onClick.AddListener(() => { onClickYes?.Invoke(); });
        btnNo.onClick.AddListener(() => { onClickNo?.Invoke(); });
        btnCertificatePractice?.onClick.RemoveAllListeners();
        btnCertificateCompetition?.onClick.RemoveAllListeners();
        btnCertificatePractice?.onClick.AddListener(() => { onClickCertificatePractice?.Invoke(); });
        btnCertificateCompetition?.onClick.AddListener(() => { onClickCertificateCompetition?.Invoke(); });

        SetTextButton(btnYes, txtBtnYes);
        SetTextButton(btnNo, txtBtnNo);
        if (btnCertificatePractice != null)
        {
            SetTextButton(btnCertificatePractice, txtBtnCertificatePractice);
        }

        if (btnCertificateCompetition)
        {
            SetTextButton(btnCertificateCompetition, txtBtnCertificateCompetition);
        }
    }

    /// <summary>
    /// Sets the label of the first TMP_Text found on the button or its children. A button without
    /// one is left unchanged.
    /// </summary>
    private void SetTextButton(Button btn, string text)
    {
        var txtBtn = btn.GetComponentInChildren<TMP_Text>(); 
        if(!txtBtn)
            return;
        txtBtn.text = text;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the yes and no buttons are hidden; the certificate buttons keep their state.
    /// </summary>
    public void HideButtons()
    {
        btnYes.gameObject.SetActive(false);
        btnNo.gameObject.SetActive(false);
    }

    public void ShowButtons()
    {
        btnYes.gameObject.SetActive(true);
        btnNo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs the yes callback bound by the latest Show as if the button were clicked, even while the
    /// button is hidden.
    /// </summary>
    public void InvokeClickBtnYes()
    {
        btnYes.onClick.Invoke();
    }

    public void ShowDialogListRoom()
    {
        if (_detail != null && _detail.dialogShowListRoom != null)
        {
            txtDetail.text = _detail.dialogShowListRoom;
        }
    }

    public void ShowDialogCreateRoom()
    {
        if (_detail != null && _detail.dialogCreateRoom != null)
        {
            txtDetail.text = _detail.dialogCreateRoom;
        }
    }

    /// <summary>
    /// Unlike Show, this expects btnCertificateCompetition to be assigned.
    /// </summary>
    public void SetActiveBtnCertificateCompetition(bool isActive)
    {
        btnCertificateCompetition.gameObject.SetActive(isActive);
    }
}
