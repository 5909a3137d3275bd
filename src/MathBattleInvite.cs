using System.Collections.Generic;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Room;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The room owner's invite panel: its button asks for the friend list, which shows one row (a
/// button with the friend's name) per friend; pressing a row invites that friend to the room.
/// </summary>
public class MathBattleInvite : MonoBehaviour
{
    [SerializeField] private Button btnInvite;
    [SerializeField] private GameObject objListFriend;
    [SerializeField] private Button btnCloseList;
    [SerializeField] private Transform content;
    [SerializeField] private Button friendItemPrefab;

    protected readonly Dictionary<string, Button> _items = new Dictionary<string, Button>();

    private void Awake()
    {
        btnInvite.onClick.AddListener(OnClickShowListFriend);
        btnCloseList.onClick.AddListener(() => objListFriend.SetActive(false));
    }

    /// <summary>Offers the invite (true) or takes it away and closes the list (false).</summary>
    public void SetActive(bool active)
    {
        btnInvite.gameObject.SetActive(active);
        if (!active)
        {
            objListFriend.SetActive(false);
        }
    }

    public void Init(List<UserDto> friends)
    {
        foreach (var item in _items.Values)
        {
            Destroy(item.gameObject);
        }
        _items.Clear();

        foreach (var friend in friends)
        {
            var item = Instantiate(friendItemPrefab, content);
            item.GetComponentInChildren<TextMeshProUGUI>().text = friend.DisplayName;
            var userId = friend.UserId;
            var displayName = friend.DisplayName;
            item.onClick.AddListener(() =>
            {
                // One invite at a time: the row stays off until the friend answers.
                item.interactable = false;
                UserSocketClient.SendInviteRoom(userId, displayName, RoomOptionParam.Instance.roomId);
            });
            _items[displayName.ToUpper()] = item;
        }
    }

    private void OnClickShowListFriend()
    {
        objListFriend.SetActive(true);
        UserSocketClient.SendGetListFriend();
    }
}
