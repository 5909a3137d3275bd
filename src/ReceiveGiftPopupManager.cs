/*
 * Runs the received-gift scene. On Awake it registers itself as the static Instance and hides the
 * loading screen. It fills either a single-gift popup or a list popup with one GiftInfo row per
 * gift. Both close buttons remove the whole "ReceiveGift" scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReceiveGiftPopupManager : MonoBehaviour
{
	public static ReceiveGiftPopupManager Instance;

	[SerializeField]
	private Image giftIcon;
	[SerializeField]
	private Text valueOfGift;

	[SerializeField]
	private Text sender;
	[SerializeField]
	private Text numberReceive;

	[SerializeField]
	private Button btnCloseReceiveFromAFriend;
	[SerializeField]
	private Button btnCloseReceiveFromFriends;

	[SerializeField]
	private GameObject receiveGiftFromAFriendPopup;

	[SerializeField]
	private GameObject receiveGiftFromFriendsPopup;

	[SerializeField]
	private GameObject listGiftContent;

	[SerializeField]
	private List<Sprite> bigIconGifts;

	[SerializeField]
	private GiftInfo giftInfoPrefab;

	public List<Sprite> avatarSenders;

	public List<Sprite> smallGiftIcons;

	private List<GiftInfo> _listGiftInfoObject = new List<GiftInfo>();

	private void Awake()
	{
		Instance = this;
		Singleton<LoadingManager>.Instance.Hide();
		btnCloseReceiveFromAFriend.onClick.AddListener(CloseAll);
		btnCloseReceiveFromFriends.onClick.AddListener(CloseAll);
	}

	public void ShowReceiveGiftFromAFriendPopup()
	{
		receiveGiftFromAFriendPopup.SetActive(true);
	}

	public void ShowReceiveGiftFromFriendsPopup()
	{
		receiveGiftFromFriendsPopup.SetActive(true);
	}

	public void CloseAll()
	{
		Singleton<SceneBase>.Instance.RemoveScene("ReceiveGift");
	}

	public void InitPopupReceiveFromAFriend(EduGame.APIDataType.ReceiveGiftResponseDTO newGift)
	{
		// The gift type's enum value indexes bigIconGifts, so the sprite order must match the
		// enum. For example, type value 1 uses the second sprite.
		giftIcon.sprite = bigIconGifts[(int)newGift.giftType];
		valueOfGift.text = Brirovel.Common.Format.FormatNumber(newGift.amount);
		sender.text = "<color=#52E1EE>" + newGift.displayName + "</color> đã tặng bạn " + newGift.giftType.ToString().ToLower();
		ShowReceiveGiftFromAFriendPopup();
	}

	public void InitPopupReceiveFromFriends(List<EduGame.APIDataType.GiftInfoDTO> listGift)
	{
		// Existing rows are reused, and any rows past the new list length are destroyed from the
		// end. For example, with 5 rows and 3 gifts, indices 4 and 3 are removed.
		for (int i = _listGiftInfoObject.Count - 1; i >= listGift.Count; i--)
		{
			Destroy(_listGiftInfoObject[i].gameObject);
			_listGiftInfoObject.RemoveAt(i);
		}

		// Missing rows are then created under listGiftContent until the counts match, so row i
		// always shows gift i.
		while (_listGiftInfoObject.Count < listGift.Count)
		{
			GiftInfo giInfo = Instantiate(giftInfoPrefab, listGiftContent.transform);
			_listGiftInfoObject.Add(giInfo);
		}

		for (int i = 0; i < listGift.Count; i++)
		{
			_listGiftInfoObject[i].Init(listGift[i]);
		}

		// The number shown is the count of gift entries, presented as the number of senders.
		numberReceive.text = "Bạn đã nhận được quà từ <color=#D85600>" + listGift.Count.ToString() + "</color> người";
		ShowReceiveGiftFromFriendsPopup();
	}
}
