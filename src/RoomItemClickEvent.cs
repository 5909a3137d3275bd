/// <summary>
/// Plain payload carrying a room name and its pass, both set by the constructor.
/// </summary>
public class RoomItemClickEvent
{
    public string roomName;
    public string pass;

    public RoomItemClickEvent(string roomName, string pass)
    {
        this.roomName = roomName;
        this.pass = pass;
    }
}
