/*
 * Caches game profiles of players, keyed by user id in a concurrent dictionary, and fills misses
 * from the API. GetDataUser and GetDataUserOffline check the cache first; on a miss they await the
 * API and store the result under the Id it returns. The class also holds the pending join-room
 * request, authentication and master-data flags, and paging values for the user list request.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using Brirovel.Common.Enum;
using SslSocket.Enum;
using SslSocket.SocketService;

public class SocketDataManager : Singleton<SocketDataManager>
{
    public SslSocket.RequestDTO.JoinRoomRequest JoinRoomRequest { get; set; }
    public ConcurrentDictionary<string, UserInGame> UserInGames { get; set; } = new ConcurrentDictionary<string, UserInGame>();
    public List<string> UserCallApiInfos = new List<string>();
    public bool IsRequireAuthen { get; set; }
    public bool IsReceivedDataApiMaster { get; set; }
    /// <summary>
    /// Page size for the user-list request.
    /// </summary>
    private int _litmit = 100;
    private int _offset;

    [EditorButton]
    public void test()
    {
        SocketMainService.LastAction();
    }

    public async Task<UserInGame> GetDataUser(string userId)
    {
        UserInGames.TryGetValue(userId, out UserInGame user);
        if (user == null)
        {
            var newUser = await API.GetUserInGame(userId);
            // Only a profile that already has a CharacterEquipments value gets it rebuilt from the
            // raw Equipment list.
            if(newUser.CharacterEquipments != null){
                newUser.CharacterEquipments = SkinManager.Instance.GetSkinPlayer(newUser.Equipment);
            }
            UserInGames[newUser.Id] = newUser;
            return newUser;
        }
        return user;

    }
    /// <summary>
    /// Without a cached entry it builds a fresh profile from Config's user info with CONNECTED
    /// status. That profile is not cached, so each call returns a new object.
    /// </summary>
    public UserInGame GetMyUser(){
        
        UserInGames.TryGetValue(Config.Instance.UserInfo.id, out UserInGame user);
        if(user == null){
            return new UserInGame{
                Id = Config.Instance.UserInfo.id,
                DisplayName = Config.Instance.UserInfo.displayName,
                IndexAvatarFrame = Config.Instance.UserInfo.indexAvatarFrame,
                Level = Config.Instance.UserInfo.level,
                CharacterEquipments = SkinManager.Instance.GetSkinPlayer(Config.Instance.UserInfo.equipment),
                Status = UserStatus.CONNECTED,
            };
        }
        return user;
    }
        public async Task<UserInGame> GetDataUserOffline(string userId)
    {
        UserInGames.TryGetValue(userId, out UserInGame user);
        if (user == null)
        {
            // Unlike GetDataUser, equipment is not converted here.
            var newUser = await API.GetUserInfo(userId); ;
            UserInGames[newUser.Id] = newUser;
            CustomLogger.LogEDG("EDG ADD USER OFFLINE: " + newUser.DisplayName);
            return newUser;
        }
        return user;

    }

    public void GetUsersInGame()
    {
        // The flag is reset before the request so readers wait for the new page.
        IsReceivedDataApiMaster = false;
        API.GetListUserInGame(_litmit, _offset);
    }
    public void AddUserOffline(string userId, string displayName, int level, Dictionary<BodyPositionEnum, string> characterEquiment, 
        int indexAvatarFrame = -1)

    {
        // Only inserts when absent, so an existing entry, such as a connected player, keeps its
        // data and status.
        if(!UserInGames.ContainsKey(userId)){
            var user = new UserInGame{
                    Id = userId,
                    DisplayName = displayName,
                    Level = level,
                    IndexAvatarFrame = indexAvatarFrame,
                    CharacterEquipments = characterEquiment,
                    Status = UserStatus.QUIT,
                };
            UserInGames[user.Id] = user;
            
            
        }
    }
}
