using SslSocket.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AddFriend
{
    /// <summary>
    /// One gift of the send-gift boards: its icon, amount and requirements. Clicking it selects it
    /// in SendGiftManager.
    /// </summary>
    public class Gift : MonoBehaviour
    {
        [SerializeField] private Button btnSelect;
        [SerializeField] private Image imgIcon;
        [SerializeField] private TMP_Text txtAmount;
        [SerializeField] private TMP_Text txtRequireLevel;
        [SerializeField] private TMP_Text txtCloseness;
        [SerializeField] private GameObject objHighLight;

        private string _id;
        private bool _isSendToAFriend;

        public RewardTypeEnum GiftType { get; private set; }

        public void Init(string id, RewardTypeEnum giftType, Sprite icon, int amount, int requireLevel, int closeness)
        {
            _id = id;
            GiftType = giftType;
            imgIcon.sprite = icon;
            txtAmount.text = amount.ToString();
            txtRequireLevel.text = $"Cấp {requireLevel}";
            txtCloseness.text = $"+{closeness}";
            HideHightLight();
            btnSelect.onClick.RemoveAllListeners();
            btnSelect.onClick.AddListener(OnClickSelect);
        }

        public string GetId()
        {
            return _id;
        }

        public void SetModeSendToAFriend()
        {
            _isSendToAFriend = true;
        }

        public void SetModeSendToFriends()
        {
            _isSendToAFriend = false;
        }

        public void HighLight()
        {
            objHighLight.SetActive(true);
        }

        public void HideHightLight()
        {
            objHighLight.SetActive(false);
        }

        /// <summary>
        /// On the single-friend board the gift is chosen and waits for the send button; on the
        /// all-friends board choosing it sends at once.
        /// </summary>
        private void OnClickSelect()
        {
            SendGiftManager.Instance.SelectGift(this);
            HighLight();
            if (!_isSendToAFriend)
            {
                SendGiftManager.Instance.CallBtnSend();
            }
        }
    }
}
