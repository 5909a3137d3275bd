/*
 * Runs the send-gift scene. Enabling it requests the gift list and clears the selection, and
 * InitListGift builds two Gift views per gift: one on the single-friend board and one on the
 * multi-friend board. A friend row opens it through SetReceiverRow and ShowPopupSendSingle.
 * Picking a gift enables the send button, whose default handler sends to the stored receiver.
 * SetDataPopupSendGift replaces that handler with one that reports through callbacks and closes
 * the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using DG.Tweening;
using AddFriend;

public class SendGiftManager : MonoBehaviour
{
	public static SendGiftManager Instance;

	[SerializeField]
	private Button btnClose;
	[SerializeField]
	private Button btnSend;

	[SerializeField]
	private List<Sprite> giftIcons = new List<Sprite>();

	[SerializeField]
	private Gift giftPrefab;
	[SerializeField]
	private GameObject giftBoardToSendSingle;
	[SerializeField]
	private GameObject giftBoardToSendMultiple;

	[SerializeField]
	private GameObject popupSendSingle;

	[SerializeField]
	private GameObject popupSendMultiple;

	[SerializeField]
	private GameObject backGround;

	[SerializeField]
	private GameObject iconHeart;

	[SerializeField]
	private Image imgHeadPlayerAvatar;
	[SerializeField]
	private Image imgBodyPlayerAvatar;
	[SerializeField]
	private Image imgHeadfriendAvatar;
	[SerializeField]
	private Image imgBodyfriendAvatar;

	[SerializeField]
	private TMP_Text closenessText;

	[SerializeField]
	private AvatarDisplay avatarPlayer;
	[SerializeField]
	private AvatarDisplay avatarFriend;

	private Gift _giftSelected;
	private UIFriendRowView _receiverRow;

	private List<GiftDTO> _listGift = new List<GiftDTO>();
	private FriendData _rowData;
	private string _idUserEarn;

	/// <summary>
	/// This runs on every enable, so the list is requested again and Send stays disabled until a
	/// gift is picked.
	/// </summary>
	void OnEnable()
	{
		API.GetListGift();
		_giftSelected = null;
		btnSend.interactable = false;
	}
	private void Awake()
	{
		Instance = this;
		Singleton<LoadingManager>.Instance.Hide();
		btnClose.onClick.AddListener(CloseAll);
		btnSend.onClick.AddListener(HandleSendGift);
	}

	public void CallBtnSend()
	{
		// Invokes whatever listener is attached at that moment, including a replacement set by
		// SetDataPopupSendGift.
		btnSend.onClick.Invoke();
	}

	#region SHOW POPUP
	public void ShowPopupSendSingle()
	{
		backGround.SetActive(true);
		popupSendSingle.SetActive(true);

		// Re-highlights a gift kept from before. After OnEnable or InitListGift this is null, and
		// the Unity object test is also false for a destroyed Gift.
		if (_giftSelected)
		{
			_giftSelected.HighLight();
		}
	}

	public void ShowPopupSendMultiple()
	{
		backGround.SetActive(true);
		popupSendMultiple.SetActive(true);
	}

	#endregion

	public void InitListGift(List<GiftDTO> listGift)
	{
		_listGift = listGift;
		foreach (var gift in _listGift)
		{
			Gift g = Instantiate(giftPrefab, giftBoardToSendSingle.transform);
			// The gift type's enum value indexes giftIcons, so the icon order must match the enum.
			g.Init(gift.id, gift.giftType, giftIcons[(int)gift.giftType], gift.amount, gift.requireLevel, gift.closeness);
			g.SetModeSendToAFriend();

			Gift g2 = Instantiate(giftPrefab, giftBoardToSendMultiple.transform);
			g2.Init(gift.id, gift.giftType, giftIcons[(int)gift.giftType], gift.amount, gift.requireLevel, gift.closeness);
			g2.SetModeSendToFriends();
		}
		// The selection is cleared because the views were just rebuilt.
		_giftSelected = null;
	}

	public void SetReceiverRow(UIFriendRowView uIFriendRowView)
	{
		FriendData friendData = uIFriendRowView.FriendData;

		_receiverRow = uIFriendRowView;
		_rowData = friendData;

		avatarPlayer.SetData(true, "");
		avatarFriend.Initialized(false, friendData.userId, friendData.nickName, friendData.level, friendData.fittings);

		_idUserEarn = friendData.userId;
	}

	public void SetDataPopupSendGift(Dictionary<BodyPositionEnum, string> idAvatarFriend, string displayNameFriend, int levelFriend, string friendId, System.Action onDoneSendGift, System.Action onFailSendGift)
	{
		avatarPlayer.SetData(true, "");
		avatarFriend.Initialized(false, friendId, displayNameFriend, levelFriend, idAvatarFriend);

		// This drops the default HandleSendGift listener, leaving the lambda below as the only
		// send action. The lambda reads _giftSelected when clicked.
		btnSend.onClick.RemoveAllListeners();
		btnSend.onClick.AddListener(() =>
		{
			API.SendGift(new SendGiftRequestDTO(friendId, _giftSelected.GetId()), onDoneSendGift, onFailSendGift);
			CloseAll();
		});
	}

	public void SelectGift(Gift gift)
	{
		// The previous selection loses its highlight. This method does not highlight the new gift.
		if (_giftSelected)
		{
			_giftSelected.HideHightLight();
		}

		_giftSelected = gift;

		btnSend.interactable = true;
	}

	private void HandleSendGift()
	{
		if (_giftSelected == null)
		{
			Singleton<Notice>.Instance.Show("Thông báo", "Bạn chưa chọn quà để tặng", "", "Đóng", null, null, true, true);
			return;
		}

		// Uses the receiver id stored by SetReceiverRow, so SetReceiverRow must run before a send.
		API.SendGift(new SendGiftRequestDTO(_idUserEarn, _giftSelected.GetId()), _receiverRow, _giftSelected);
	}

	public void CloseAll()
	{
		Singleton<SceneBase>.Instance.RemoveScene("SendGift");
	}
}
