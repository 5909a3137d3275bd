/*
 * Fills one gift row from a GiftInfoDTO. The avatar gets the sender's display name, level and
 * fittings, the text fields show the name and formatted amount, and the icon comes from the popup
 * manager's small gift icon list.
 */
using Doozy.Runtime.UIManager.Containers;
using EduGame.APIDataType;
using Brirovel.AvatarController;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftInfo: MonoBehaviour
{
    [SerializeField] private TMP_Text senderName;
    [SerializeField] private TMP_Text amount;
    [SerializeField] private UnityEngine.UI.Image iconGift;
    [SerializeField] private AvatarDisplay avatar;

    public void Init(GiftInfoDTO sender)
    {
        avatar.FillData(false, sender.displayName, sender.level, sender.fittings);
        senderName.text = sender.displayName;
        amount.text = Brirovel.Common.Format.FormatNumber(sender.amount);
        // The gift type enum value is used as a list index, so the icon list order must follow the
        // enum values.
        iconGift.sprite = ReceiveGiftPopupManager.Instance.smallGiftIcons[(int)sender.giftType];
    }
}
