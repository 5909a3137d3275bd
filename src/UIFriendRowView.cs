/*
 * One row of the friends list. SetData binds a FriendData, or hides the row on null, then sets the
 * texts, avatar, online status, gift button and the buttons for the current tab. While enabled,
 * the row reacts to status-change and new-gift events only when the event's user id matches its
 * friend. The gift button either claims pending gifts or loads the send-gift scene additively and
 * hands this row to SendGiftManager. Other buttons call the friend API or UIFriend and reload the
 * list.
 */
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using SslSocket.ResponseDTO;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AddFriend;
using Chat;
using SslSocket.Enum;
using Brirovel.Common;

public class UIFriendRowView : MonoBehaviour
{
	[SerializeField]
	List<Sprite> avatarBtnGifts = new List<Sprite>();

	[SerializeField]
	List<Sprite> listIconStatus = new List<Sprite>();

	[SerializeField]
	private Transform container;

	[Header("Text")]
	[SerializeField]
	private TMP_Text txtDescription;
	[SerializeField]
	private Text txtNameOnFindFriend;
	[SerializeField]
	private Text txtStatus;

	[Header("Image")]
	[SerializeField]
	private Image imgHead;
	[SerializeField]
	private Image imgBody;
	[SerializeField]
	private Image giftBtnImage;
	[SerializeField]
	private Image iconStatus;

	[Header("Button")]
	[SerializeField]
	private Button btnSendGift;
	[SerializeField]
	private Button btnChat;
	[SerializeField]
	private Button btnUnFriend;
	[SerializeField]
	private Button btnAccept;
	[SerializeField]
	private Button btnReject;
	[SerializeField]
	private Button btnCancelRequest;
	[SerializeField]
	private Button btnSendRequest;

	[SerializeField]
	private GameObject objMsgAddFriend;

	[SerializeField]
	private AvatarDisplay avatarDisplay;

	/// <summary>
	/// Stays null until SetData receives data, and both event handlers check for that.
	/// </summary>
	private FriendData _friendData;
	public FriendData FriendData { get => _friendData; }

	/// <summary>
	/// Cached gift-button inputs, so that one flag can change while the other is kept.
	/// </summary>
	private bool _canSendGift;
	private bool _hasGiftDoNotReceived;
	private GiftBtnStatus _status;
	private ConfirmUnFriend _unFriendDialog;

	private void Start()
	{
		btnSendRequest.onClick.AddListener(OnClickSendRequest);
		btnCancelRequest.onClick.AddListener(OnClickCancelRequest);
		btnAccept.onClick.AddListener(OnClickAccept);
		btnUnFriend.onClick.AddListener(OnClickUnFriend);
		btnReject.onClick.AddListener(OnClickReject);
		btnChat.onClick.AddListener(OnClickChat);
		btnSendGift.onClick.AddListener(GiftBtnHandle);
	}

	void OnEnable()
	{
		// Events are subscribed on each enable and removed in OnDisable, so a disabled row gets no
		// events.
		Singleton<EventManager>.Instance.AddEvent(EventName.ChangeUserStatus, SetIconStatus);
		Singleton<EventManager>.Instance.AddEvent(EventName.NewGift, HasNewGift);
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.RemoveEvent(EventName.ChangeUserStatus, SetIconStatus);
		Singleton<EventManager>.Instance.RemoveEvent(EventName.NewGift, HasNewGift);
	}

	private void HasNewGift(object data)
	{
		if (_friendData == null)
			return;
		// The event payload must be a user id string, and any other type throws on this cast.
		string userID = (string)data;
		CustomLogger.LogErrorOfOther("HasNewGift: " + userID + "///" + _friendData.userId);
		if (!_friendData.userId.Equals(userID))
			return;
		// Marks both the shared FriendData and the cached flag, so a later SetData with the same
		// object keeps the pending state.
		_friendData.hasGiftDoNotReceived = true;
		_hasGiftDoNotReceived = true;
		InitGiftBtn(_canSendGift, _hasGiftDoNotReceived);
	}
	public void SetData(FriendData data)
	{
		if (data == null)
		{
			// A null entry hides the content while the row object itself stays active.
			container.gameObject.SetActive(false);
			return;
		}

		_friendData = data;
		container.gameObject.SetActive(true);
		txtNameOnFindFriend.text = data.userName;
		txtDescription.text = data.sentRequestAddFriendMessage;

		// An empty or missing request message falls back to a default greeting.
		if (string.IsNullOrEmpty(data.sentRequestAddFriendMessage))
		{
			txtDescription.text = "Xin chào! Làm bạn với mình nhé!";
		}

		avatarDisplay.Initialized(false, _friendData.userId, _friendData.nickName, _friendData.level, _friendData.fittings);
		SetIconStatus(_friendData.userId);
		InitGiftBtn(data.canSendGift, data.hasGiftDoNotReceived);
		SetupButtons(data);
	}

	private void SetupButtons(FriendData friendData)
	{
		// The buttons depend on UIFriend's current tab. Find chooses by relationship instead and
		// leaves the description visibility unchanged.
		switch (UIFriend.Instance.Tab)
		{
			case FriendTab.MyFriend:
				HideAllBtn();
				HideMessageAddfr();
				ShowAllText();
				ShowGroupBtnMyFriend();
				break;
			case FriendTab.MyRequest:
				HideAllBtn();
				HideMessageAddfr();
				ShowAllText();
				ShowGroupBtnMyRequest();
				break;
			case FriendTab.MyReceive:
				HideAllBtn();
				ShowMessageAddfr();
				ShowAllText();
				ShowGroupBtnMyReceive();
				break;
			case FriendTab.Find:
				HideMessageAddfr();
				HideAllBtn();
				ShowSearchResult(friendData);
				break;
		}
	}

	//... GIFT
	private void GiftBtnHandle()
	{
		// RECEIVEDSENT falls to the default case and does nothing; InitGiftBtn also makes the
		// button non-interactable in that state.
		switch (_status)
		{
			case GiftBtnStatus.NOTRECEIVED:
				HandleReceiveGiftFromAFriend();
				Debug.Log("send_NOTRECEIVED");
				break;
			case GiftBtnStatus.RECEIVEDNOTSENT:
				HandleSendGiftToAFriend();
				Debug.Log("send_RECEIVEDNOTSENT");
				break;
			default:
				break;
		}
	}

	private void HandleReceiveGiftFromAFriend()
	{
		// The list reloads whether the claim succeeds or fails.
		API.ReceiveGift(this, () =>
		{
			UIFriend.Instance.ReloadData();
		}, () =>
		{
			UIFriend.Instance.ReloadData();
		});
	}

	private async void HandleSendGiftToAFriend()
	{
		Singleton<LoadingManager>.Instance.Show();
		// The additive load keeps the friends screen underneath.
		Singleton<SceneBase>.Instance.LoadScene("SendGift", UnityEngine.SceneManagement.LoadSceneMode.Additive, true, true);

		// Polls every 100 ms until the new scene's SendGiftManager has run Awake and set Instance.
		// The Unity object test also treats a destroyed manager as missing.
		while (!SendGiftManager.Instance)
		{
			await System.Threading.Tasks.Task.Delay(100);
		}

		// A head or upper-body id missing from fittings reaches SetAvatar as null through
		// TryGetValue.
		if (_friendData.fittings != null)
		{
			_friendData.fittings.TryGetValue(Brirovel.Common.Enum.BodyPositionEnum.HEAD, out string head);
			_friendData.fittings.TryGetValue(Brirovel.Common.Enum.BodyPositionEnum.UPPER_BODY, out string upperBody);
			SetAvatar(head, upperBody);
		}

		// The manager reads this friend's id from the row, and later calls back on this row.
		SendGiftManager.Instance.SetReceiverRow(this);
		SendGiftManager.Instance.ShowPopupSendSingle();
	}

	public async void SetIconStatus(object data)
	{
		if (_friendData == null)
			return;
		string userId = (string)data;
		if (!_friendData.userId.Equals(userId))
			return;

		UserInGame player = await Singleton<SocketDataManager>.Instance.GetDataUser(userId);
		if (player != null)
		{
			CustomLogger.LogErrorOfOther("player.Status" + player.Status.ToString());
			// Icon index 0 means offline or unknown and index 1 means online. Any status other
			// than QUIT counts as online.
			if (player.Status == UserStatus.QUIT)
			{
				iconStatus.sprite = listIconStatus[0];
				txtStatus.text = "Offline";
			}
			else
			{
				iconStatus.sprite = listIconStatus[1];
				txtStatus.text = "Online";
			}
		}
		else
		{
			// With no socket record, the offline icon is shown with the text Unknown.
			iconStatus.sprite = listIconStatus[0];
			txtStatus.text = "Unknown";
		}
	}

	private void SetAvatar(string idHead, string idUpperBody)
	{
		imgHead.sprite = Singleton<Config>.Instance.GetImageAvatarHead(idHead);
		imgBody.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(idUpperBody);
	}

	public void HandleSendGiftToAFriendSuccess(Gift gift)
	{
		// Only the send flag is cleared, so a pending gift still takes priority in InitGiftBtn.
		InitGiftBtn(false, _hasGiftDoNotReceived);
		SendGiftManager.Instance.CloseAll();
		UIFriend.Instance.ReloadData();
		UIFriend.Instance.ShowPopupSendGiftSuccess(gift, _friendData);
	}

	public async void HandleReceivedGiftFromAFriendSuccess(List<ReceiveGiftResponseDTO> giftReceives)
	{
		API.GetAndUpdateUserInfo();
		InitGiftBtn(_canSendGift, false);

		// Amounts are summed per reward type. For example, EXP 10, RUBY 5 and EXP 20 give one RUBY
		// 5 item and one EXP 30 item. Other types are ignored.
		RewardItemDTO expReceivedSum = new RewardItemDTO();
		RewardItemDTO ruby = new RewardItemDTO();

		foreach (var gift in giftReceives)
		{
			if (gift.giftType == RewardTypeEnum.EXP)
			{
				expReceivedSum.RewardType = gift.giftType;
				expReceivedSum.Amount += gift.amount;
			}
			else if (gift.giftType == RewardTypeEnum.RUBY)
			{
				ruby.RewardType = gift.giftType;
				ruby.Amount += gift.amount;
			}
		}

		List<RewardItemDTO> rewardItemsToShow = new List<RewardItemDTO>();

		// Zero totals are dropped and ruby is listed before exp. An empty list is still passed to
		// ShowReward.
		if (ruby.Amount != 0)
		{
			rewardItemsToShow.Add(ruby);
		}
		if (expReceivedSum.Amount != 0)
		{
			rewardItemsToShow.Add(expReceivedSum);
		}

		Singleton<PopupRewardManager>.Instance.ShowReward(rewardItemsToShow);
	}

	/// <summary>
	/// Status priority: a pending gift gives NOTRECEIVED, otherwise canSendGift gives
	/// RECEIVEDNOTSENT, otherwise RECEIVEDSENT. The status value indexes avatarBtnGifts, so the
	/// sprite order must match GiftBtnStatus.
	/// </summary>
	public void InitGiftBtn(bool canSendGift, bool hasGiftDoNotReceived)
	{
		_canSendGift = canSendGift;
		_hasGiftDoNotReceived = hasGiftDoNotReceived;

		// The button is shown here, but SetData calls SetupButtons afterwards, and that hides it
		// again on tabs without it.
		btnSendGift.gameObject.SetActive(true);

		if (hasGiftDoNotReceived)
		{
			_status = GiftBtnStatus.NOTRECEIVED;
		}
		else
		{
			if (canSendGift)
			{
				_status = GiftBtnStatus.RECEIVEDNOTSENT;
			}
			else
			{
				_status = GiftBtnStatus.RECEIVEDSENT;
			}
		}

		giftBtnImage.sprite = avatarBtnGifts[(int)_status];
		// Only the already-sent state disables the button.
		btnSendGift.interactable = _status != GiftBtnStatus.RECEIVEDSENT;
	}

	//... HANDMADEN FUNCTION

	private void ShowGroupBtnMyFriend()
	{
		btnSendGift.gameObject.SetActive(true);
		btnChat.gameObject.SetActive(true);
		btnUnFriend.gameObject.SetActive(true);
	}

	private void ShowGroupBtnMyReceive()
	{
		btnAccept.gameObject.SetActive(true);
		btnReject.gameObject.SetActive(true);
	}

	private void ShowGroupBtnMyRequest()
	{
		btnSendRequest.gameObject.SetActive(false);
		btnCancelRequest.gameObject.SetActive(true);
	}

	private void ShowSearchResult(FriendData friendData)
	{
		// A stranger gets only the send-request button; the other relationships reuse the tab
		// button groups.
		switch (friendData.relationship)
		{
			case Relationship.Stranger:
				btnSendRequest.gameObject.SetActive(true);
				break;
			case Relationship.SendedRequest:
				ShowGroupBtnMyRequest();
				break;
			case Relationship.ReceivedRequest:
				ShowGroupBtnMyReceive();
				break;
			case Relationship.CoupleFriend:
				ShowGroupBtnMyFriend();
				break;
		}
	}

	private void HideMessageAddfr()
	{
		objMsgAddFriend.SetActive(false);
	} 
	private void ShowMessageAddfr()
	{
		objMsgAddFriend.SetActive(true);
	}

	private void HideAllBtn()
	{
		// All seven action buttons are hidden, and the callers then enable the group for the tab.
		btnSendGift.gameObject.SetActive(false);
		btnChat.gameObject.SetActive(false);
		btnUnFriend.gameObject.SetActive(false);
		btnAccept.gameObject.SetActive(false);
		btnReject.gameObject.SetActive(false);
		btnCancelRequest.gameObject.SetActive(false);
		btnSendRequest.gameObject.SetActive(false);
	}

	private void ShowAllText()
	{
		txtDescription.gameObject.SetActive(true);
	}

	//...BUTTON ACTIONS
	private void OnClickChat()
	{
		// The friend and the from-friend flags are stored before the chat popup opens.
		Singleton<Chat.ChatData>.Instance.PrivateFriendData = _friendData;

		UIFriend.IsOpenChatFromFriend = true;
		Singleton<Chat.ChatData>.Instance.IsOpenFromFriend = true;
		Singleton<PopupRoot>.Instance.ShowChatPrivateSavedData();
	}

	private void OnClickUnFriend()
	{
		// The friend is stored on UIFriend and also passed to the confirmation popup.
		UIFriend.Instance.SetCurrentFriendData(_friendData);
		UIFriend.Instance.ShowPopupUnFriend(_friendData);
	}

	private void OnClickAccept()
	{
		API.AcceptFriend(_friendData, () =>
		{
			UIFriend.Instance.ReloadData();
		}, () =>
		{
			UIFriend.Instance.ReloadData();
		});
	}

	private void OnClickReject()
	{
		API.DeleteFriendRequest(_friendData, () =>
		{
			UIFriend.Instance.ReloadData();
		}, () =>
		{
			UIFriend.Instance.ReloadData();
		});

	}

	private void OnClickCancelRequest()
	{
		API.CancelFriendRequest(_friendData, () =>
		{
			UIFriend.Instance.ReloadData();
		}, () =>
		{
			UIFriend.Instance.ReloadData();
		});

	}

	private void OnClickSendRequest()
	{
		// A new request goes through UIFriend rather than calling the API directly.
		UIFriend.Instance.SendAddFriendRequest(_friendData);
	}
}
