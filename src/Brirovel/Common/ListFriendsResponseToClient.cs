using System.Collections.Generic;

namespace Brirovel.Common
{
    /// <summary>Answer to REQUEST_LIST_FRIEND: the friends that can be invited to the room.</summary>
    public class ListFriendsResponseToClient
    {
        public List<UserDto> ListFriendsUser { get; set; }
    }
}
