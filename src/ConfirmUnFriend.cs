using UnityEngine;

/// <summary>
/// The unfriend confirmation of a friend row; UIFriendRowView only keeps a reference to it (the
/// confirmation itself runs through UIFriend).
/// </summary>
public class ConfirmUnFriend : MonoBehaviour
{
}
