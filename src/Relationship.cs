/// <summary>Values of FriendData.relationship: 0 shows Add Friend, 1 Cancel Request, 3 Chat.</summary>
public static class Relationship
{
    public const int Stranger = 0;
    public const int SendedRequest = 1;
    public const int ReceivedRequest = 2;
    public const int CoupleFriend = 3;
}
