/*
 * Mini-chat row holding message text, sender name and channel type.
 */
using System;

[Serializable]
public class ChatMiniData : BaseDataItem
{
    public string Message;
    public string SenderName;
    public UIChatMini.ETypeChatMini TypeChatMini;
}
