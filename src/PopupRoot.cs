using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens the popups that live in their own scenes: the NPC room dialog (RoomUI) and the private
/// chat (Chat), both loaded additively over the world.
/// </summary>
public class PopupRoot : Singleton<PopupRoot>
{
    private const string ROOM_UI = "RoomUI";
    private const string CHAT = "Chat";

    /// <summary>
    /// The dialog is set up once the scene is loaded (at once when it is already open); keys go to
    /// the dialog until RoomUI.HideRoom gives them back.
    /// </summary>
    public void ShowRoomUI(RoomDetail detail)
    {
        Singleton<Config>.Instance.SetUseKeyCode();
        if (UIGlobal.Instance)
        {
            UIGlobal.Instance.HideMobileInput();
        }
        Singleton<SceneBase>.Instance.LoadScene(ROOM_UI, LoadSceneMode.Additive, () =>
        {
            if (!RoomUI.Instance)
            {
                return;
            }
            RoomUI.Instance.gameObject.SetActive(true);
            RoomUI.Instance.InitDialog(detail);
            RoomUI.Instance.SetupUI();
        });
    }

    public void HideRoomUI()
    {
        if (RoomUI.Instance)
        {
            RoomUI.Instance.HideRoom();
        }
    }

    /// <summary>
    /// Opens the chat on the friend saved in ChatData; a chat scene not yet open reads it on start.
    /// </summary>
    public void ShowChatPrivateSavedData()
    {
        var chat = FindObjectOfType<UIChat>();
        if (chat)
        {
            chat.ShowPrivateSavedData();
            return;
        }
        Singleton<SceneBase>.Instance.LoadScene(CHAT, LoadSceneMode.Additive, true);
    }
}
