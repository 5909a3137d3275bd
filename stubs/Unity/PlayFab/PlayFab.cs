// Stand-in for the PlayFab SDK's client models (PlayFab.ClientModels); the other PlayFab namespaces are imported, not used.
namespace PlayFab.ClientModels
{
    public class PlayerLeaderboardEntry
    {
        public string DisplayName;
        public string PlayFabId;
        public int Position;
        public int StatValue;
    }
}

namespace PlayFab
{
    // Imported by the game, nothing of it used.
    internal static class NamespacePlaceholder { }
}

namespace PlayFab.CloudScriptModels
{
    internal static class NamespacePlaceholder { }
}

namespace PlayFab.MultiplayerModels
{
    internal static class NamespacePlaceholder { }
}
