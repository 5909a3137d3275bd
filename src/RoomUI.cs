/*
 * Room popup that controls the room-related sub-panels: dialogs, list, create, find, password join
 * and notify. InitDialog stores the RoomDetail, and ShowDialog picks the buttons and callbacks
 * from its dialogType. For online typing or math, confirming requests the room list and switches
 * the dialog to list mode. Library and ranking load their scenes additively. Offline typing opens
 * a second dialog after fetching contest settings. Other components reach this popup through the
 * static Instance, for example the room list's create and exit buttons.
 */
using System.Threading.Tasks;
using DG.Tweening;
using EduGame.APIResponseType;
using Brirovel;
using Brirovel.ClientSocket;
using Brirovel.Common.DTO;
using Brirovel.Room;
using SslSocket.SocketService;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoomUI : Popup
{
    /// <summary>
    /// Second dialog, used only for the offline typing type. It wires practice, mock-exam and
    /// certificate callbacks.
    /// </summary>
    [SerializeField]
    private RoomDialog masterDuongDialog;
    
    [SerializeField]
    private RoomDialog dialog;

    [SerializeField]
    private RoomList list;

    [SerializeField]
    private RoomCreate create;[SerializeField]
    private RoomFind find;
    /// <summary>
    /// Set by InitDialog. ShowDialog, SetupUI and ShowRoomList read its dialogType, so InitDialog
    /// must run before them.
    /// </summary>
    private RoomDetail currentRoomDetail;

    [SerializeField]
    private RoomJoinWithPass joinWithPass;
    public RoomJoinWithPass JoinWithPass => joinWithPass;
    
    [SerializeField]
    private RoomNotify notify;

    public static RoomUI Instance;

    private void Awake()
    {
        // The most recently awakened RoomUI becomes the static Instance.
        Instance = this;
    }

    /// <summary>
    /// Hides every sub-panel. If the room list was open (the flag is set in RoomList.Start), the
    /// flag is cleared and, for online typing or math, the dialog's yes action runs to bring the
    /// list back.
    /// </summary>
    public void SetupUI()
    {        
        list.gameObject.SetActive(false);
        create.gameObject.SetActive(false);
        find.gameObject.SetActive(false);
        joinWithPass.gameObject.SetActive(false);
        notify.gameObject.SetActive(false);

        if(Singleton<RoomData>.Instance.IsOpenListRoom)
        {
            Singleton<RoomData>.Instance.IsOpenListRoom = false;
            if(currentRoomDetail.dialogType == DialogType.TYPING_ONLINE || currentRoomDetail.dialogType == DialogType.MATH)
            {
                dialog.InvokeClickBtnYes();
            }
        }
    }

    public void InitDialog(RoomDetail detail)
    {
        currentRoomDetail = detail;
        // Unity's object check: a null or destroyed detail stores the reference but shows nothing.
        if (!currentRoomDetail)
        {
            return;
        }

        ShowDialog();
    }

    public void UpdateRoomList(System.Collections.Generic.Dictionary<string, EduGame.APIDataType.RoomGame> dataResults)
    {
        // Closes the loading overlay opened by the list request or a refresh before showing the
        // rooms.
        Singleton<LoadingManager>.Instance.Hide();
        dialog.HideButtons();
        list.Show();
        list.GenerateRoomItems(dataResults);
    }

    public void ShowRoomNotReady()
    {
        Singleton<LoadingManager>.Instance.Hide();
        list.ShowRoomNotReady();
        dialog.HideButtons();
    }

    public void InitRoomCreate()
    {
        create.Show();
        list.Hide();
        dialog.ShowDialogCreateRoom();
    }

    /// <summary>
    /// Releases the key-code setting, hides and destroys the popup, unregisters the "RoomUI" scene,
    /// then restores mobile input.
    /// </summary>
    public void HideRoom()
    {
        Singleton<Config>.Instance.SetNotUseKeyCode();
        Hide();
        Destroy(gameObject);
        Singleton<SceneBase>.Instance.RemoveScene("RoomUI");
        UIGlobal.Instance.ShowMobileInput();
    }

    private void OnClickOKMath()
    {
        CustomLogger.LogErrorOfOther("OnClickOKMath()");
        // Overlay with a 10-second limit that shows a no-response notice. It stays open until
        // something calls LoadingManager.Hide, such as UpdateRoomList or ShowRoomNotReady.
        Singleton<LoadingManager>.Instance.Show(true, () => {
            Singleton<Notice>.Instance.Show(
                    "Thông báo",
                    "Máy chủ không phản hồi, bạn thử lại nhé!",
                    "",
                    "Đóng",
                    null,
                    null,
                    true,
                    true);
        }, null, 10f);

        Singleton<RoomData>.Instance.GetRoomsGame(GameType.MathBattleGame);
        dialog.ShowDialogListRoom();
    }

    private void OnClickOKRanking()
    {
        // The 5-second overlay has no timeout callback. The room UI is hidden before the ranking
        // scene loads on top of the current one.
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);

        Singleton<PopupRoot>.Instance.HideRoomUI();
        Singleton<SceneBase>.Instance.LoadScene("Ranking", LoadSceneMode.Additive, true, true);
    }

    private void OnClickOKLibrary()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);

        Singleton<PopupRoot>.Instance.HideRoomUI();
        Singleton<SceneBase>.Instance.LoadScene("Library", LoadSceneMode.Additive, true, true);
    }

    private void OnClickOKTypingOffline()
    {
        // The game type must be set before the TypingGame scene loads in single mode. The socket
        // is then told the client is leaving the main screen.
        Singleton<TypingGameCollectData>.Instance.GameType = TypingGameType.TYPING_PRACTICE;
        API.PostLatestLevel();
        MainGame.Instance.ShowWaitingPanel();
        Singleton<SceneBase>.Instance.LoadScene("TypingGame", LoadSceneMode.Single, true, true);
        UserSocketClient.SendLeaveMainScreen();
    }

    private void OnClickOKTypingOnline()
    {
        CustomLogger.LogErrorOfOther("OnClickOKTypingOnline()");
        Singleton<LoadingManager>.Instance.Show(true, () => {
            Singleton<Notice>.Instance.Show(
                "Thông báo",
                "Máy chủ không phản hồi, bạn thử lại nhé...",
                "",
                "Đóng",
                null,
                null,
                true,
                true);
        }, null, 10f);

        Singleton<RoomData>.Instance.GetRoomsGame(GameType.TypingGame);
        dialog.ShowDialogListRoom();
    }

    private void OnClickCertificatePractice()
    {
        Singleton<TypingGameCollectData>.Instance.GameType = TypingGameType.CERTIFICATE_PRACTICE;
        MainGame.Instance.ShowWaitingPanel();
        Singleton<SceneBase>.Instance.LoadScene("TypingGame", LoadSceneMode.Single, true, true);
        UserSocketClient.SendLeaveMainScreen();
    }

    private void OnClickCertificateCompetition()
    {
        // The exam time window is checked again at click time. Outside it, the button is disabled
        // and a notice is shown instead of loading the game.
        if (Singleton<TypingGameCollectData>.Instance.CheckTimeCertificateExam() == false)
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(false);
            Singleton<Notice>.Instance.Show(
                "Thông báo",
                "Ngoài thời gian cho phép thi chứng chỉ, vui lòng chọn chế độ chơi khác",
                "",
                "Đóng",
                null,
                null,
                true,
                true);
            return;
        }
        else
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(true);
        }
        Singleton<TypingGameCollectData>.Instance.GameType = TypingGameType.CERTIFICATE_COMPETITION;
        MainGame.Instance.ShowWaitingPanel();
        Singleton<SceneBase>.Instance.LoadScene("TypingGame", LoadSceneMode.Single, true, true);
        UserSocketClient.SendLeaveMainScreen();
    }

    /// <summary>
    /// Only online typing and math reopen the room list. Any other type closes the room UI.
    /// </summary>
    public void ShowRoomList()
    {
        switch (currentRoomDetail.dialogType)
        {
            case DialogType.TYPING_ONLINE:
                OnClickOKTypingOnline();
                break;
            case DialogType.MATH:
                OnClickOKMath();
                break;
            default:
                Singleton<PopupRoot>.Instance.HideRoomUI();
                break;
        }
    }

    public void ShowDialog()
    {
        // Resets the dialogs to the main one with buttons visible. Offline typing then swaps to
        // the second dialog.
        dialog.gameObject.SetActive(true);
        masterDuongDialog.gameObject.SetActive(false);
        dialog.ShowButtons();
        
        switch (currentRoomDetail.dialogType)
        {
            case DialogType.LIBRARY:
                // The first two callbacks are yes and no with their labels. The trailing pairs
                // give the mock-exam and certificate callbacks with their labels. Here those
                // callbacks are null.
                dialog.Show(currentRoomDetail,OnClickOKLibrary, HideRoom, "Có", "Không",
                                    null,  "Thi thử", null, "Thi chứng chỉ");
                break;
            case DialogType.RANKING:
                dialog.Show(currentRoomDetail, OnClickOKRanking, HideRoom, "Xem", "Không",
                                    null,  "Thi thử", null, "Thi chứng chỉ");
                break;
            case DialogType.TYPING_OFFLINE:
                dialog.gameObject.SetActive(false);
                ShowMasterDuongDialog();
                break;
            case DialogType.TYPING_ONLINE:
                dialog.Show(currentRoomDetail, OnClickOKTypingOnline, HideRoom, "Có", "Không",
                        null,  "Thi thử", null, "Thi chứng chỉ");
                break;
            case DialogType.MATH:
                dialog.Show(currentRoomDetail, OnClickOKMath, HideRoom, "Có", "Không",
                    null,  "Thi thử", null, "Thi chứng chỉ");
                break;
            default:
                // Unknown types get no detail and no yes action; "no" still closes the popup.
                dialog.Show(null, null, HideRoom, "Có", "Không",
                    null,  "Thi thử", null, "Thi chứng chỉ");
                break;
        }
    }

    /// <summary>
    /// async void, so callers do not wait for the settings fetch or the dialog.
    /// </summary>
    private async void ShowMasterDuongDialog()
    {
        // get limit number certificate
        Singleton<TypingGameCollectData>.Instance.settingPlayContestDto = null;
        API.GetSettingPlay();
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);

        // wait for response
        int timeout = 3000;
        // Polls every 100 ms for up to 3000 ms, at most 30 checks. On timeout the DTO stays null.
        while (Singleton<TypingGameCollectData>.Instance.settingPlayContestDto == null && timeout > 0) {
            await Task.Delay(100);
            timeout -= 100;
        }
        
        Singleton<LoadingManager>.Instance.Hide();
        masterDuongDialog.gameObject.SetActive(true);
        // The certificate button is enabled only if settings arrived, the exam window is open and
        // actual tests are below the allowed count. Example: setting 3, actual 2 enables it;
        // actual 3 disables it.
        if (Singleton<TypingGameCollectData>.Instance.settingPlayContestDto != null
            && Singleton<TypingGameCollectData>.Instance.CheckTimeCertificateExam()
            && Singleton<TypingGameCollectData>.Instance.settingPlayContestDto.numberOfTestActual < Singleton<TypingGameCollectData>.Instance.settingPlayContestDto.numberOfTestSetting)
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(true);
        }
        else
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(false);
        }
        masterDuongDialog.Show(currentRoomDetail, OnClickOKTypingOffline, HideRoom, "Luyện tập", "Không",
                            OnClickCertificatePractice,  "Thi thử", OnClickCertificateCompetition, "Thi chứng chỉ");
    }
}
