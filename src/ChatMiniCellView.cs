/*
 * Renders one mini-chat row. It hides the body for spacer rows, lights the marker for the row's
 * channel, and writes the message, prefixing a colored sender name when there is one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChatMiniCellView : BaseCellView
{
    [SerializeField] private TMP_Text tmpMessage;
    [SerializeField] private Text textMessage;
    [SerializeField] private GameObject objCellView;

    [SerializeField] private GameObject objGlobal;
    [SerializeField] private GameObject objNear;
    [SerializeField] private GameObject objSystem;
    private ChatMiniData _data;
    /// <summary>
    /// Any exception while filling the row is caught and logged, leaving the cell as far as it got.
    /// </summary>
    public override void SetData(BaseDataItem data)
    {
        try
        {
            base.SetData(data);
            
            if (data.cellType == BaseDataItem.CellType.Spacer)
            {
                objCellView.SetActive(false);
            }
            else
            {
                objCellView.SetActive(true);
            }
            // Rows that are not ChatMiniData stop here, after only the visibility has been set.
            _data = data as ChatMiniData;
            if (_data == null)
            {
                return;
            }
            SetObjType();
            // The color is picked by comparing the sender with the current user's profile name.
            var color = CheckIsMine(_data.SenderName) ? "#10D5FF" : "#EFDA31";
            var content = _data.Message;
            // Line breaks become spaces so each message stays on one line.
            content = content.Replace("\n", " ").Replace("\r", " ");

            // Lines without a sender, such as the intro lines UIChatMini adds, are shown without a
            // name prefix.
            if (string.IsNullOrEmpty(_data.SenderName))
            {
                SetTxtContent(content);
            }
            else
            {
                // The current user's own name is replaced by a fixed label.
                var displayName = Config.Instance.UserInfo.displayName.Equals(_data.SenderName) ? "Tôi" : _data.SenderName;
                SetTxtContent($"<color={color}>{displayName}</color>: {content}");
            }
        }
        catch
        {
            Debug.LogError("Error set data Chat Mini cell view");
        }
    }

    private void SetTxtContent(string content)
    {
        if (tmpMessage)
        {
            tmpMessage.text = content;
        }
        if (textMessage)
        {
            textMessage.text = content;
        }
    }

    private void SetObjType()
    {
        // All markers are cleared first so that only the current channel's marker is active; an
        // unknown type leaves all three hidden.
        objGlobal.SetActive(false);
        objNear.SetActive(false);
        objSystem.SetActive(false);
        switch (_data.TypeChatMini)
        {
            case UIChatMini.ETypeChatMini.Global:
                objGlobal.SetActive(true);
                break;
            case UIChatMini.ETypeChatMini.Near:
                objNear.SetActive(true);
                break;
            case UIChatMini.ETypeChatMini.System:
                objSystem.SetActive(true);
                break;
            default:
                break;
        }
    }

    private bool CheckIsMine(string displayName) => Config.Instance.UserData.data.displayName.Equals(displayName);
}
