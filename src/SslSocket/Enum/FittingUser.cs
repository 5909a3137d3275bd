namespace SslSocket.Enum
{
    /// <summary>One item a user has equipped.</summary>
    [System.Serializable]
    public class FittingUser
    {
        public string itemId;
        public ItemInfo item;
    }
}
