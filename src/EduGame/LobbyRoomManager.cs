/*
 * Manages player avatars in the lobby map. Start clears the room id, starts a background watcher
 * thread and spawns the local player. Remote players are spawned from SyncInput messages, tracked
 * in PlayerDisplays by user id, and put back into a pool of deactivated objects when removed, so
 * later spawns reuse them. UserTimeReceived records when each player's last sync arrived; the
 * watcher thread reads it once a second and schedules removals on the main thread, so all access
 * to it goes through _timeLock. The local player can also be moved by turning its controller and
 * camera off around the position change.
 */
using Cysharp.Threading.Tasks;
using Invector;
using Invector.vCharacterController;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Mesage.Receive;
using Brirovel.Room;
using Newtonsoft.Json;
using SslSocket.DataResponse;
using SslSocket.ResponseDTO;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EduGame
{
    public class LobbyRoomManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. The watcher loop keeps running while this reference tests true, and
        /// Unity's overloaded bool check turns false once the object is destroyed.
        /// </summary>
        public static LobbyRoomManager Instance;
        /// <summary>
        /// Static reference that stops the local player from being spawned twice; ClearPlayers
        /// resets it so the next InitUserInMap spawns it again.
        /// </summary>
        public static GameObject LocalPlayerInstance;

        List<WorldPlayer> _players { get; set; } = new List<WorldPlayer>();
        /// <summary>
        /// Pool of deactivated WorldPlayer objects; both spawn paths dequeue from here before
        /// instantiating a new prefab.
        /// </summary>
        Queue<WorldPlayer> _queuePlayers = new Queue<WorldPlayer>();
        public Dictionary<string, WorldPlayer> PlayerDisplays { get; set; } = new Dictionary<string, WorldPlayer>();
        private Thread _thread = null;
        /// <summary>
        /// Last UTC time a sync message arrived for each player key; the watcher thread reads it,
        /// so every read and write takes _timeLock.
        /// </summary>
        public Dictionary<string, DateTime> UserTimeReceived { get; set; } = new Dictionary<string, DateTime>();
        private readonly object _timeLock = new object();

        WorldPlayer _playerTemp;
        /// <summary>
        /// Loads the "WorldPlayer" prefab from Resources on first use and caches it for later
        /// spawns.
        /// </summary>
        WorldPlayer _playerPrefab
        {
            get
            {
                if (_playerTemp == null)
                {
                    _playerTemp = Resources.Load<WorldPlayer>("WorldPlayer");
                }
                return _playerTemp;
            }
        }

        #region Monobehavior

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            RoomOptionParam.Instance.roomId = string.Empty;
            SetUpData();
            InitUserInMap();
        }

        private void SetUpData()
        {
            if(PlayerDisplays != null)
            {
                PlayerDisplays.Clear();
            }
            // Any earlier watcher thread is aborted before a new one starts, so at most one loop
            // runs for this manager.
            if(_thread != null)
            {
                _thread.Abort();
            }
            _thread = SocketUtils.StartThread(CheckUserDisplay, true);
        }

        public void CheckUserDisplay()
        {
            while (Instance)
            {
                try
                {
                    Dictionary<string, DateTime> times;
                    // The loop works on a copy taken under the lock, so main-thread writes cannot
                    // change the dictionary while it is being iterated.
                    lock (_timeLock) { times = new Dictionary<string, DateTime>(UserTimeReceived); }
                    foreach (var key in new List<string>(times.Keys))
                    {
                        // An entry is stale once it is more than 2 seconds old: a sync received at
                        // 10:00:00.0 is scheduled for removal on the first pass after 10:00:02.0.
                        // Removal runs later on the main thread, so the same key can be scheduled
                        // again on a later pass; DeletePlayerUserId tolerates keys that are
                        // already gone.
                        if(times[key].AddSeconds(2) < DateTime.UtcNow)
                        {
                            UnityMainThread.Instance.StartAnAction(() =>
                            {
                                DeletePlayerUserId(key);
                            });  
                        }
                    }
                    // Beyond 30 tracked players, entries are sorted oldest first and the surplus
                    // is scheduled for removal; with 34 entries, the 4 oldest go. A player that is
                    // both stale and among the oldest is scheduled twice, and the second call only
                    // removes its time entry.
                    if(times.Count > 30)
                    {
                        var items = from pair in times
                                    orderby pair.Value ascending
                                    select pair;
                        var dict = items.ToDictionary(t => t.Key, t => t.Value);
                        for(int i = 0; i < dict.Count-30; i++)
                        {
                            var key = dict.ElementAt(i);
                            UnityMainThread.Instance.StartAnAction(() =>
                            {
                                DeletePlayerUserId(key.Key);
                            });  
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A failed pass is logged and the loop keeps going after the one-second sleep.
                    Debug.LogError("TIMER EXCEPTION: " + ex.ToString());
                }
                Thread.Sleep(1000);
            }
        }

        #endregion

        #region Manage Players in map

        /// <summary>
        /// Both lookups scan _players and skip destroyed entries through Unity's bool check; the
        /// name and id comparisons are case-sensitive.
        /// </summary>
        bool IsSpawnedPlayer(string playerName)
        {
            foreach (var player in _players)
            {
                if (player && player.PlayerName.Equals(playerName))
                {
                    return true;
                }
            }
            return false;
        }

        bool IsSpawnedPlayerId(string userId)
        {
            foreach (var player in _players)
            {
                if (player && player.UserId.Equals(userId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Spawns only the local user, matching ids without regard to case and only while
        /// LocalPlayerInstance is null; other users are left to the SyncInput overload. The local
        /// avatar is added to neither _players nor PlayerDisplays, so the LocalPlayerInstance guard
        /// is what prevents a second spawn.
        /// </summary>
        public void InitUserInMap()
        {           
            HideWaitingPanel();
            ConcurrentDictionary<string, UserInGame> UserInGames = Singleton<SocketDataManager>.Instance.UserInGames;
            if(UserInGames.Count == 0)
            {
                Debug.LogError(message: "list user in game rỗng");
            }
            else
            {
                var stringUser = "NEWSOCKET --- Users in game: ";
                foreach (var user in Singleton<SocketDataManager>.Instance.UserInGames)
                {
                    stringUser += " --- " + user.Value.DisplayName;
                }
                CustomLogger.LogErrorOfOther(stringUser);
            }
            foreach (var user in UserInGames)
            {
                UserInGame userInGameDto = user.Value;
                // Nếu chưa spawn user này ra map ************************************
                if (!IsSpawnedPlayerId(userInGameDto.Id))
                {
                    WorldPlayer spawner = null;
                    //Nếu là local user => spawn ở vị trí local user ở mọi trạng thái
                    if (userInGameDto.Id.ToUpper().Equals(Config.Instance.UserInfo.id.ToUpper()) && LocalPlayerInstance == null)
                    {
                        Vector3 spawnerPos = Config.Instance.SpawnerPlace;
                        // A pooled avatar is placed through localPosition, while a new one is
                        // instantiated at the same spawn point in world space.
                        if (_queuePlayers.Count > 0)
                        {
                            spawner = _queuePlayers.Dequeue();
                            spawner.gameObject.SetActive(true);
                            spawner.transform.localPosition = spawnerPos;
                        }
                        else
                        {
                            spawner = Instantiate(_playerPrefab, spawnerPos, Quaternion.identity);
                        }
                        LocalPlayerInstance = spawner.gameObject;
                        Config.Instance.MyPlayer = spawner;                        
                        // Control, camera and layer are set before Init receives the user data.
                        Config.Instance.MyPlayer.SetSelfControl();
                        Config.Instance.MyPlayer.ShowCamera();
                        Config.Instance.MyPlayer.SetLayer(Constants.MY_PLAYER_LAYER);
                        spawner.Init(userInGameDto);
                    }

                }
            }
        }

        /// <summary>
        /// Handles one sync message: it awaits the user record for PlayerName, then skips the
        /// message if that key is already in PlayerDisplays, if it is the local user (a
        /// case-sensitive match), or if the user's status is not GhostState.Normal.
        /// </summary>
        public async void InitUserInMap(SyncInput syncInputData)
        {
            UserInGame userInGameDto = await Singleton<SocketDataManager>.Instance.GetDataUser(syncInputData.PlayerName);
            // The time is stamped after the await and for every message, including skipped and
            // unknown players. Their keys then age out through the watcher, where
            // DeletePlayerUserId's fallback removes only the time entry.
            lock (_timeLock) { UserTimeReceived[syncInputData.PlayerName] = DateTime.UtcNow; }
            if (userInGameDto != null)
            {
                bool isSpawned = IsSpawned(syncInputData.PlayerName);
                bool isLocalUser = syncInputData.PlayerName.Equals(Config.Instance.UserInfo.id);
                if (isSpawned || isLocalUser || userInGameDto.Status != GhostState.Normal)
                {
                    return;
                }
                else
                {
                    WorldPlayer spawner = null;
                    if (_queuePlayers.Count > 0)
                    {
                        spawner = _queuePlayers.Dequeue();
                    }
                    else
                    {
                        spawner = Instantiate(_playerPrefab);
                    }
                    // The position comes from the sync data and is set before the avatar is
                    // activated and initialised.
                    spawner.transform.position = new Vector3(syncInputData.PositionX, syncInputData.PositionY, syncInputData.PositionZ);
                    if (spawner == null)
                    {
                        return;
                    }
                    spawner.gameObject.SetActive(true);
                    spawner.HideCamera();
                    spawner.HideArrow();
                    spawner.SetLayer(Constants.OTHER_PLAYER_LAYER);
                    spawner.Init(userInGameDto);

                    // The avatar is registered under the user record's Id, which is the key that
                    // DeletePlayerUserId and GetPlayerDisplayById look up.
                    PlayerDisplays[userInGameDto.Id] = spawner;
                    CustomLogger.LogEDG("EDG DEVX ADD PLAYER " + userInGameDto.DisplayName + " IN PlayerDisplays");
                }
            }
            else
            {
                CustomLogger.LogEDG("EDG Player " + syncInputData.PlayerName + " not in list UserInGame");
            }
        }

        bool IsSpawned(string userId)
        {
            //Nếu đã spawn player thì không spawn nữa
            if (PlayerDisplays.ContainsKey(userId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a displayed player to the pool: it deactivates the avatar, resets its move
        /// state, enqueues it, and drops it from both PlayerDisplays and the time map. If the id is
        /// not displayed, only the time entry is removed, which stops the watcher from scheduling
        /// that key again.
        /// </summary>
        public void DeletePlayerUserId(string userId)
        {
            WorldPlayer uiServerCharacter;
            PlayerDisplays.TryGetValue(userId, out uiServerCharacter);
            if(uiServerCharacter != null)
            {
                uiServerCharacter.gameObject.SetActive(false);
                uiServerCharacter.ChangeState(StateMove.Normal, false);                
                _queuePlayers.Enqueue(uiServerCharacter);
                PlayerDisplays.Remove(userId);
                lock (_timeLock) { UserTimeReceived.Remove(userId); }
                CustomLogger.LogEDG("EDG DEVX DELETE PLAYER " + uiServerCharacter.PlayerName + " IN PlayerDisplays");
                // The per-frame message budget scales with the pool size; for example, 3 pooled
                // avatars and a NUMBER_OF_SOCKET_MSG of 5 give 15.
                Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME = (_queuePlayers.Count) * Constants.NUMBER_OF_SOCKET_MSG;
            }
            else
            {
                Debug.LogError("EDG DEVX NOT DELETE PLAYER " + userId + " IN PlayerDisplays ---- NOT EXIST");
                lock (_timeLock) { UserTimeReceived.Remove(userId); }
            }
        }

        void AddReceivedUserData()
        {
        }

        /// <summary>
        /// Matches by name without regard to case, in _players only; PlayerDisplays and
        /// UserTimeReceived are left untouched.
        /// </summary>
        public void DeletePlayer(string name)
        {
            WorldPlayer uiServerCharacter = _players.FirstOrDefault(x => x != null && x.PlayerName.ToUpper().Equals(name.ToUpper()));
            if (uiServerCharacter != null)
            {
                uiServerCharacter.gameObject.SetActive(false);
                _players.Remove(uiServerCharacter);
                _queuePlayers.Enqueue(uiServerCharacter);
                Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME = (_queuePlayers.Count) * Constants.NUMBER_OF_SOCKET_MSG;
            }
        }

        public void DeletePlayerInQueue()
        {
        }

        public void ClearPlayers()
        {
            // Only the references are dropped: the lists are emptied and no GameObject is
            // destroyed.
            _queuePlayers.Clear();
            _players.Clear();
            LocalPlayerInstance = null;            
        }

        #endregion

        #region Api handles

        /// <summary>
        /// When the update is for the local user, the global UI is refreshed; a remote avatar, if
        /// displayed, gets the new equipment.
        /// </summary>
        public void UpdateSkinPlayer(UpdateCharacterEquipmentResponse characterEquipment)
        {

            if (characterEquipment.UserId.Equals(Config.Instance.UserInfo.id))
            {
                UIGlobal.Instance.UpdateInfo();
            }
            var playerDisplay = GetPlayerDisplayById(characterEquipment.UserId);
            if(playerDisplay)
            {
                playerDisplay.ChangeSkin(characterEquipment.CharacterEquipments, characterEquipment.UserId);
            }
        }

        public void UpdateLevelPlayer(LevelUpResponse levelUpResponse)
        {
            var playerDisplay = GetPlayerDisplayById(levelUpResponse.UserId);
        }

        public void UpdateCharacterInfo(UpdateCharacterInfoDTO characterInfoDto)
        {
            var playerDisplay = GetPlayer(characterInfoDto.PlayerName);
        }


        public WorldPlayer GetPlayer(string playerName)
        {
            // Case-insensitive name search over _players; returns null when no match is found.
            return _players.FirstOrDefault(x => x != null && x.PlayerName.ToUpper().Equals(playerName.ToUpper()));
        }

        public WorldPlayer GetPlayerDisplayById(string userId)
        {
            WorldPlayer temp;
            // TryGetValue leaves temp null when the id is not displayed, so callers must check the
            // result.
            PlayerDisplays.TryGetValue(userId, out temp);
            return temp;
        }

        #endregion

        #region Reload scene

        public void ResolveConnection()
        {
            // Loads the login scene alone, replacing the scenes that are open.
            Singleton<SceneBase>.Instance.LoadScene(GameConst.SceneName.LOGIN, LoadSceneMode.Single, true, true);
        }

        #endregion

        #region Waiting Panel controller
        /// <summary>
        /// Must be assigned in the inspector; InitUserInMap hides it as its first step.
        /// </summary>
        [SerializeField] private GameObject WaitingPanel;
        public void ShowWaitingPanel()
        {
            WaitingPanel.SetActive(true);
        }
        public void HideWaitingPanel()
        {
            WaitingPanel.SetActive(false);
        }
        #endregion

        #region Set Position
        bool IsGoingToArena = false;

        #endregion

        #region Set Position
        /// <summary>
        /// Both position setters do nothing until a local player exists.
        /// </summary>
        public void SetDefaultPosition()
        {
            if (Config.Instance.MyPlayer == null)
            {
                return;
            }
            StartCoroutine(IESetPositionDefault(Config.DefaultPosition));
        }

        public void SetPosition(Vector3 position)
        {
            if (Config.Instance.MyPlayer == null)
            {
                return;
            }
            StartCoroutine(IESetPositionDefault(position));
        }

        /// <summary>
        /// The controller and camera are off for the frame in which the position changes, with an
        /// end-of-frame wait before and after, so neither runs while the transform jumps. The
        /// position is set through localPosition.
        /// </summary>
        IEnumerator IESetPositionDefault(Vector3 position)
        {
            Config.Instance.MyPlayer.VThirdPersonController.gameObject.SetActive(false);
            Config.Instance.MyPlayer.VThirdPersonCamera.gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();
            Config.Instance.MyPlayer.transform.localPosition = position;
            yield return new WaitForEndOfFrame();
            Config.Instance.MyPlayer.VThirdPersonController.gameObject.SetActive(true);
            Config.Instance.MyPlayer.VThirdPersonCamera.gameObject.SetActive(true);
        }
        #endregion
    }
}
