using System.Collections.Generic;

namespace Brirovel.Common
{
    /// <summary>
    /// Players known to be in the current map, keyed by PlayerName (legacy socket data).
    /// </summary>
    public class SyncData : Singleton<SyncData>
    {
        public List<UserInMap> ListPlayerInMap = new List<UserInMap>();

        public void AddPlayer(UserInMap player)
        {
            var index = ListPlayerInMap.FindIndex(x => x.PlayerName == player.PlayerName);
            if (index >= 0)
            {
                ListPlayerInMap[index] = player;
            }
            else
            {
                ListPlayerInMap.Add(player);
            }
        }

        public void RemovePlayer(string playerName)
        {
            ListPlayerInMap.RemoveAll(x => x.PlayerName == playerName);
        }
    }
}
