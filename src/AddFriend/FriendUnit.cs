using System.Collections.Generic;
using System.Linq;
using EduGame.APIDataType;
using SslSocket.ResponseDTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AddFriend
{
    /// <summary>
    /// A friend card with its gift buttons: receiving collects the friend's gifts, and a gift sent
    /// to the friend turns the send button off until the next day's list.
    /// </summary>
    public class FriendUnit : MonoBehaviour
    {
        [SerializeField] private TMP_Text txtName;
        [SerializeField] private Button btnReceiveGift;
        [SerializeField] private Button btnSendGift;

        private FriendData _friendData;

        public void Init(FriendData friendData)
        {
            _friendData = friendData;
            txtName.text = friendData.userName;
            btnReceiveGift.interactable = friendData.hasGiftDoNotReceived;
            btnSendGift.interactable = friendData.canSendGift;
            btnReceiveGift.onClick.RemoveAllListeners();
            btnReceiveGift.onClick.AddListener(() => API.ReceiveGift(this));
        }

        public string GetUserId()
        {
            return _friendData.userId;
        }

        public void HandleSendGiftToAFriendSuccess()
        {
            _friendData.canSendGift = false;
            btnSendGift.interactable = false;
        }

        /// <summary>
        /// The gifts are summed per reward type before the reward popup shows them.
        /// </summary>
        public void HandleReceivedGiftFromAFriendSuccess(List<ReceiveGiftResponseDTO> giftReceives)
        {
            _friendData.hasGiftDoNotReceived = false;
            btnReceiveGift.interactable = false;
            API.GetAndUpdateUserInfo();

            var rewards = giftReceives
                .GroupBy(x => x.giftType)
                .Select(g => new RewardItemDTO { RewardType = g.Key, Amount = g.Sum(x => x.amount) })
                .Where(x => x.Amount != 0)
                .ToList();
            Singleton<PopupRewardManager>.Instance.ShowReward(rewards);
        }
    }
}
