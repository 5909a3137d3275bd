/*
 * Wraps the game's HTTP backend calls as static methods. Most of them build a path, query or JSON
 * body and send it through APIRequest, or through ApiMasterRequest for the master service, or
 * through CallKibana for logging. The callback usually deserializes the JSON envelope with
 * Newtonsoft and pushes the result into singleton managers such as Config, ProfileManager,
 * RoomData or InventoryManager. Many methods show the LoadingManager overlay before sending, then
 * hide it or raise a Notice when the response arrives. Some calls chain: a user-info load with
 * equipment leads to the room-permission checks, then the level mapping, then the map data, then
 * the shop items and tickets. Two async methods await the master service and return a UserInGame,
 * falling back to a QUIT placeholder on failure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EduGame;
using EduGame.APIDataType;
using Library;
using Brirovel.ClientSocket;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using SslSocket.Enum;
using SslSocket.ResponseDTO;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// All members are static and share state only through the singletons they write and the
/// _isFirstMessage flag, so results are applied in whatever order the response callbacks run.
/// </summary>
public static class API
{
    #region Config

    /// <summary>
    /// Raised by GetChatContents before every chat-history request; nothing in this class sets it
    /// back to false.
    /// </summary>
    public static bool _isFirstMessage;

    /// <summary>
    /// Passes the raw response text of the latest-version endpoint to onDone without parsing it;
    /// onDone may be null.
    /// </summary>
    public static void GetVersion(Action<string> onDone)
    {
        APIRequest.Call("/game-version/get-latest-version", Endpoints.GET, (res) => { onDone?.Invoke(res); });
    }

    #endregion

    #region User

    /// <summary>
    /// Logs in with a prepared JSON body. The overlay is shown first with a timeout callback that
    /// raises a connection-error notice. On a failed envelope it stops the login screen's timeout
    /// coroutine and shows the server's message, handing onFail to the notice instead of invoking
    /// it directly. On success onDone is invoked right after GetAndUpdateUserInfo returns, not from
    /// that method's callback.
    /// </summary>
    public static void LoginAPI(string json, Action onDone = null, Action onFail = null)
    {
        LoadingManager.Instance.Show(true, () =>
        {
            Notice.Instance.Show("Thông báo",
                "Gặp lỗi kết nối, vui lòng thử lại.",
                "Đóng",
                "Đóng",
                null, null, true, true);
        }, null, 5f);
        APIRequest.Call(Endpoints.LOGIN, Endpoints.POST, json, (res) =>
        {
            // The raw response is read as MessageDetails, whose success flag picks the branch and
            // whose message is shown on failure.
            MessageDetails response = JsonConvert.DeserializeObject<MessageDetails>(res);
            if (response.success == false)
            {
                Login.Instance.StopCoroutineTimeOut();
                Notice.Instance.Show("Thông báo",
                    response.message,
                    "",
                    "Đóng",
                    null, onFail, true, true);

                return;
            }

            // UserData is stored before the user-info request starts, so that request and the
            // calls chained from it run after the login result is in place.
            Config.Instance.UserData = response;

            GetAndUpdateUserInfo(true);
            onDone?.Invoke();
        });
    }


    /// <summary>
    /// Same overlay and follow-up as LoginAPI, but the reply is taken from the raw-bytes callback
    /// and decoded as UTF-8, and the string callback is left empty. UserData is overwritten even
    /// when success is not true; in that case no notice is shown and onDone is not called.
    /// </summary>
    public static void QuickLogin(string json, Action onDone = null)
    {
        LoadingManager.Instance.Show(true, () =>
        {
            Notice.Instance.Show("Thông báo",
                "Gặp lỗi kết nối, vui lòng thử lại.",
                "Đóng",
                "Đóng",
                null, null, true, true);
        }, null, 5f);
        APIRequest.Call("/account/quick-login", Endpoints.POST, json, (res) => { },
            (byte[] data) =>
            {
                MessageDetails response =
                    JsonConvert.DeserializeObject<MessageDetails>(System.Text.Encoding.UTF8.GetString(data));
                Config.Instance.UserData = response;
                if (response.success == true)
                {
                    GetAndUpdateUserInfo(true);
                    onDone?.Invoke();
                }
            });
    }

    /// <summary>
    /// Stores the tips list and calls onSuccess only when the envelope reports success. onSuccess
    /// is invoked without a null check, so callers must pass one. On failure nothing is signalled.
    /// </summary>
    public static void GetTipsAndTricks(Action onSuccess)
    {
        APIRequest.Call("/configuration/tipsandtricks", "", Endpoints.GET, "", res =>
        {
            DataListAPI<String> dataApi = JsonConvert.DeserializeObject<DataListAPI<String>>(res);
            if (dataApi.success)
            {
                Config.Instance.TipsAndTricks = dataApi.data;
                onSuccess.Invoke();
            }
        });
    }


    /// <summary>
    /// Loads the current user's profile and copies it into Config.Instance.UserInfo and
    /// ProfileManager.Instance.MyInfo. UIGlobal is refreshed only if its instance exists. With
    /// isGetEquipment true it also starts CheckCreateRoomPermission, the first link of the chain
    /// that runs through the permission checks, the level mapping and the map data. action runs
    /// last, after that chain has been triggered, not after it finishes.
    /// </summary>
    public static void GetAndUpdateUserInfo(bool isGetEquipment = false, Action action = null)
    {
        // bool.ToString() gives "True" or "False", and that text is the value handed in for the
        // isGetEquipment= key.
        APIRequest.Call("/account/user-info?isGetEquipment=", isGetEquipment.ToString(), Endpoints.GET, "",
            (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPI<UserInfo>>(res);
                Config.Instance.UserInfo = response.data;
                ProfileManager.Instance.MyInfo = response.data;
                // When the response carries no equipment, SkinManager keeps whatever list it
                // already had.
                if (response.data.equipment != null)
                {
                    SkinManager.Instance.EquipmentUsers = response.data.equipment;
                }

                if (UIGlobal.Instance != null)
                {
                    UIGlobal.Instance.UpdateInfo();
                }

                if (isGetEquipment)
                {
                    CheckCreateRoomPermission();
                }
                
                action?.Invoke();
            });
    }


    /// <summary>
    /// onDone gets the data list whenever the envelope deserializes to a non-null object, even if
    /// its data is null; onFail runs only when the envelope itself is null.
    /// </summary>
    public static void GetSystemNotification(Action<List<BENoticeCategoryData>> onDone, Action onFail = null)
    {
        APIRequest.Call("/notification/system-notification", "", Endpoints.GET, "", res =>
        {
            var listNotiCate = JsonConvert.DeserializeObject<DataAPI<List<BENoticeCategoryData>>>(res);


            if (listNotiCate != null)
            {
                onDone?.Invoke(listNotiCate.data);
            }
            else
            {
                onFail?.Invoke();
            }
        });
    }

    #endregion

    #region Room Logic

    /// <summary>
    /// First link of the chain started by GetAndUpdateUserInfo(true). It stores whether the user
    /// may create competitive rooms, then moves on to the ticket check.
    /// </summary>
    public static void CheckCreateRoomPermission()
    {
        APIRequest.Call("/configuration/get-competitive?userId=", Endpoints.GET, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            RoomData.Instance.IsCreateRoomPermisson = response.data;
            CheckCreateRoomPermissionWithTicket();
        });
    }

    /// <summary>
    /// Maps the boolean answer to the room mode: true selects RoomMode.COMPETITION and false
    /// selects RoomMode.NORMAL. It then continues to the level mapping.
    /// </summary>
    public static void CheckCreateRoomPermissionWithTicket()
    {
        APIRequest.Call("/configuration/is-account-create-lobby?userId=", Endpoints.GET, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            RoomData.Instance.Mode = response.data ? RoomMode.COMPETITION : RoomMode.NORMAL;
            GetLevelMapping();
        });
    }

    /// <summary>
    /// Stores the level mapping table, then requests map data with isCallOtherApi true, which loads
    /// shop items and tickets when maps exist.
    /// </summary>
    public static void GetLevelMapping()
    {
        APIRequest.Call("/userresource/level-mapping", Endpoints.GET, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataListAPI<LevelMapping>>(res);
            Config.Instance.LevelMappings = response.data;

            GetMapsData(true);
        });
    }

    #endregion
    #region Notification

    /// <summary>
    /// Replaces the cached notification list with the response data. There is no callback, so
    /// callers read Config.Instance.Notifications afterwards.
    /// </summary>
    public static void GetNotification()
    {
        APIRequest.Call("/notification/get-notifications", Endpoints.GET, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataListAPI<Notification>>(res);
            Config.Instance.Notifications = response.data;
        });
    }

    #endregion

    #region NPC

    /// <summary>
    /// Loads NPC positions for Config.Instance.MapId. onDone runs before IsAPIRequestDone is set,
    /// so code inside onDone still sees the flag as it was before this response.
    /// </summary>
    public static void GetNpcPosition(Action onDone = null)
    {
        APIRequest.Call("/npc?mapid=", Config.Instance.MapId, Endpoints.GET, "", res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<ListNPCInfo>>(res);

            NPCData.Instance.ListNPCInfo = response.data;
            onDone?.Invoke();
            Config.Instance.IsAPIRequestDone = true;
        });
    }

    #endregion

    #region Socket

    /// <summary>
    /// Asks for the UDP server of a map and configures the socket layer from the answer: the domain
    /// is stored, the port string is parsed, the spawn point is built and a login request is sent
    /// with the same coordinates.
    /// </summary>
    public static void ConnectUdp(string mapId)
    {
        APIRequest.Call(Endpoints.DOMAIN_UDP, mapId, Endpoints.GET, "", res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<DomainInfo>>(res);
            EduGame.Constants.UDP_SOCKET_BASE = response.data.domain;

            // A port that int.Parse rejects is only logged. UDP_SOCKET_PORT then keeps its
            // previous value and the login request is still sent.
            try
            {
                EduGame.Constants.UDP_SOCKET_PORT = int.Parse(response.data.port);
            }
            catch (Exception)
            {
                Debug.LogError("Port UDP not correctly");
            }

            var data = response.data;
            // The response coordinates are cast to float for Unity's Vector3, while
            // SendLoginRequest receives them uncast.
            Config.Instance.SpawnerPlace = new Vector3((float)data.playerPositionX, (float)data.playerPositionY, (float)data.playerPositionZ);
            UserSocketClient.SendLoginRequest(data.playerPositionX, data.playerPositionY, data.playerPositionZ);
        });
    }

    #endregion

    #region Shop

    /// <summary>
    /// Hands the raw shop-item response to ShopManager without parsing it here; GetMapsData also
    /// calls this after maps load.
    /// </summary>
    public static void GetShopItemsData()
    {
        APIRequest.Call("/shopping/get-shopping-items", Endpoints.GET, res => { ShopManager.Instance.HandleDataShopItem(res); });
    }

    /// <summary>
    /// Serializes the purchase DTO as the POST body; ShopManager parses and applies the result.
    /// </summary>
    public static void BuyItemInShop(ShopBuyItem shopBuyItem)
    {
        var jsonBody = JsonConvert.SerializeObject(shopBuyItem);
        APIRequest.Call("/shopping/buy-item", Endpoints.POST, jsonBody,
            res => { ShopManager.Instance.HandleAfterBuyItem(res); });
    }

    #endregion

    #region Setting

    /// <summary>
    /// Posts the changed statistics and lets ProfileManager apply the raw response.
    /// </summary>
    public static void ChangeUserStatistic(UserStatistic userStatistic)
    {
        var jsonBody = JsonConvert.SerializeObject(userStatistic);
        APIRequest.Call("/account/update-user-statistic", Endpoints.POST, jsonBody,
            res => { ProfileManager.Instance.ChangeStatistic(res); });
    }

    #endregion

    #region LockLand

    public static void GetLockLandStatus()
    {
    }

    #endregion

    #region Typing

    /// <summary>
    /// Caches the contest play settings on TypingGameCollectData so the typing game can read them
    /// later.
    /// </summary>
    public static void GetSettingPlay()
    {
        APIRequest.Call("/typing/get-setting-play-contest", Endpoints.GET, res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<SettingPlayContestDTO>>(res);
            TypingGameCollectData.Instance.settingPlayContestDto = response.data;
        });
    }

    #endregion

    #region Inventory

    /// <summary>
    /// Clears the inventory before the request is sent, so it shows as empty while the request is
    /// pending. The manager then parses the raw list and the optional callback runs.
    /// </summary>
    public static void GetInventory(Action callback = null)
    {
        InventoryManager.Instance.ClearData(true);

        APIRequest.Call("/inventory/my-inventory", Endpoints.GET, res =>
        {
            InventoryManager.Instance.HandleGetInventoryList(res);

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Same flow as GetInventory for another player. The user name is placed as a path segment, and
    /// the shared InventoryManager data is replaced by that player's items.
    /// </summary>
    public static void GetOtherInventory(string userName, Action callback = null)
    {
        InventoryManager.Instance.ClearData(true);

        APIRequest.Call(String.Format("/inventory/my-inventory/{0}", userName), Endpoints.GET, res =>
        {
            InventoryManager.Instance.HandleGetInventoryList(res);

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Unlike the inventory loads, tickets are not cleared first; the manager handles the raw
    /// response and the optional callback follows.
    /// </summary>
    public static void GetAllTickets(Action callback = null)
    {
        APIRequest.Call("/inventory/ticket", Endpoints.GET, res =>
        {
            InventoryManager.Instance.HandleGetAllTickets(res);

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// The DTO is captured in the callback so the manager can match the response to the item that
    /// was used.
    /// </summary>
    public static void UseInventoryItem(UseItemDTO useItem)
    {
        var jsonBody = JsonConvert.SerializeObject(useItem);
        APIRequest.Call("/inventory/use-inventory", Endpoints.POST, jsonBody,
            res => { InventoryManager.Instance.HandleUseInventoryItem(res, useItem); });
    }

    #endregion

    #region Ranking

    /// <summary>
    /// The caller supplies the full ranking path. An empty body is sent and the raw response goes
    /// to onDone.
    /// </summary>
    public static void GetRankingData(string endpoint, Action<String> onDone)
    {
        APIRequest.Call(endpoint, Endpoints.GET, "", res => { onDone?.Invoke(res); });
    }

    /// <summary>
    /// Posts a like and passes the boolean data of the response to ProfileManager.
    /// </summary>
    public static void SendReaction(ReactionDTO data)
    {
        var jsonBody = JsonConvert.SerializeObject(data);
        APIRequest.Call("/reaction/like", Endpoints.POST, jsonBody, res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            ProfileManager.Instance.HandleAfterLike(response.data);
        });
    }

    public static void GetActionReport(int pageIndex, int pageSize,string userID)
    {
        APIRequest.Call(string.Format("/action-report/get-action-report?&UserId={0}", userID, true.ToString()), Endpoints.GET, "", res => { ProfileManager.Instance.HandleActionReport(res); });
    }

    /// <summary>
    /// Fetches badges with a POST and an empty body. The received flag is set before the list is
    /// stored. The list is then sorted in ProfileManager and cut to its first five: for eight
    /// badges, the five that sort first remain.
    /// </summary>
    public static void GetUserTrophy(string userId = "")
    {
        APIRequest.Call(String.Format("/achievement/user-badges?userId={0}", userId), Endpoints.POST, "", (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataListAPI<BEAchievementDto>>(res);
            ProfileManager.Instance.IsRecievedTrophyData = true;
            ProfileManager.Instance.ListTrophy = response.data;
            ProfileManager.Instance.SortTropy();
            ProfileManager.Instance.ListTrophy = ProfileManager.Instance.ListTrophy.Take(5).ToList();
        });
    }

    /// <summary>
    /// Sends the achievement id and the numeric value of the action in the query, so an enum member
    /// with value 1 gives actionType=1. The boolean result and the action go to ProfileManager.
    /// </summary>
    public static void EquipmentTrophy(String achievementId, EquipAchivementType action )
    {
        EquipTrophy data = new EquipTrophy();
        {
            data.AchievementId = achievementId;
            data.actionType = action;
        }
        int actionType = (int) action;
        APIRequest.Call(String.Format("/achievement/active-index?achievementId={0}&actionType={1}", achievementId, actionType), Endpoints.POST, "", (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            ProfileManager.Instance.HandleEquipTrophy(response.data, action);
        });
    }

    /// <summary>
    /// Awaits the profile of any user and maps it to a UserInGame with Status QUIT. ToLower turns
    /// "False" into "false" for the query. A non-success response code is logged and an empty
    /// UserInGame is returned, so both paths return an object, but the failure object carries no
    /// Id.
    /// </summary>
    public static async Task<UserInGame> GetUserInfo(string userId)
    {
        var endpoint = String.Format("/account/user-info?userId={0}&isGetEquipment={1}", userId, false.ToString().ToLower());
        var response = await APIRequest.CallAsync(Endpoints.GET, endpoint, "");
        if (response.ResponseCode != EduGame.Constants.SUCCESS_CODE)
        {
            Debug.LogError("CALL API " + endpoint + " FAIL" + response.ResponseCode);
            return new UserInGame();
        }

        var dataResponse = JsonConvert.DeserializeObject<DataAPI<UserInfo>>(response.Response);
        
        var userInGame = new UserInGame()
        {
            Id = userId,
            DisplayName = dataResponse.data.displayName,
            Level = dataResponse.data.level,
            IndexAvatarFrame = dataResponse.data.indexAvatarFrame,
            Status = SslSocket.Enum.UserStatus.QUIT,
        };
        return userInGame;
    }

    /// <summary>
    /// Loads another player's profile with equipment. OtherInfo is set to null before sending, so
    /// it stays null until the response arrives. The response then fills OtherInfo, OtherUserId and
    /// otherUserName, may be appended to LstOtherInfo, and onCallback runs last.
    /// </summary>
    public static void GetUserInfoOther(string userID, Action onCallback)
    {
        bool isOther = false;
        ProfileManager.Instance.OtherInfo = null;
        APIRequest.Call(string.Format("/account/user-info?userId={0}&isGetEquipment={1}", userID, true.ToString()), Endpoints.GET, "", res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<UserInfo>>(res);
            ProfileManager.Instance.OtherInfo = response.data;
            ProfileManager.Instance.OtherUserId = response.data.id;
            ProfileManager.Instance.otherUserName = response.data.userName;

            if (ProfileManager.Instance.LstOtherInfo.Count > 0)
            {
                for (int j = 0; j < ProfileManager.Instance.LstOtherInfo.Count; j++)
                {
                    if (response.data.id != ProfileManager.Instance.LstOtherInfo[j].id)
                    {
                        isOther = true;
                        break;
                    }
                }
            }

            if (isOther == true || ProfileManager.Instance.LstOtherInfo.Count == 0)
            {
                ProfileManager.Instance.LstOtherInfo.Add(response.data);
            }

            onCallback?.Invoke();
        });
    }

    /// <summary>
    /// Replaces ProfileManager's shown achievements with the other player's list.
    /// </summary>
    public static void GetAchivementOther(string userID)
    {
        APIRequest.Call(string.Format("/achievements?userId={0}", userID),  Endpoints.GET, "",
            res =>
            {
                var response = JsonConvert.DeserializeObject<DataAPI<BEAchievementData>>(res);
                ProfileManager.Instance.ProfileAchivements = response.data.ListAchievement;
            });
    }

    /// <summary>
    /// Shows the overlay and lets RankingDataManager parse the categories before onDone runs; the
    /// overlay is not hidden in this method.
    /// </summary>
    public static void GetLeaderBoardCategory(Action onDone)
    {
        LoadingManager.Instance.Show();
        APIRequest.Call("/system/get-leader-board-category", "", Endpoints.GET, "",
            x =>
            {
                RankingDataManager.Instance.HandleGetLeaderBoardCategory(x);
                onDone?.Invoke();
            });
    }
    
    /// <summary>
    /// The endpoint is a format string whose {0} and {1} receive page 0 and page size 10, so
    /// "/rank?page={0}&amp;size={1}" becomes "/rank?page=0&amp;size=10". Only the first page is
    /// requested, and HandleGetRankingWithEndpoint receives the raw response.
    /// </summary>
    public static void GetRankingWithEndpoint(string endpoint)
    {
        LoadingManager.Instance.Show();
        var page = 0;
        var pageSize = 10;
        endpoint = string.Format(endpoint, page, pageSize);
        APIRequest.Call(endpoint, "", Endpoints.GET, "",
            RankingDataManager.Instance.HandleGetRankingWithEndpoint);
    }

    #endregion

    #region EquipItem

    /// <summary>
    /// Sends the skin set with PUT and reads the reply from the byte callback, decoding it as
    /// UTF-8; the string callback is null. onCallback receives the boolean data, and onFail
    /// receives a string from the request layer.
    /// </summary>
    public static void SendUpdateSkinRequest(SkinEquipment skinEquipment, Action<bool> onCallback,
        Action<String> onFail = null)
    {
        var jsonBody = JsonConvert.SerializeObject(skinEquipment);

        APIRequest.Call("/equipment", Endpoints.PUT, jsonBody, null,
            (data) =>
            {
                var response =
                    JsonConvert.DeserializeObject<DataAPI<bool>>(System.Text.Encoding.UTF8.GetString(data));
                onCallback?.Invoke(response.data);
            }, onFail);
    }

    #endregion

    #region Kibana

    /// <summary>
    /// Sends a log entry to the Kibana endpoint, tagged with the current user id.
    /// Config.Instance.UserInfo must already be loaded, because its id is read before sending. The
    /// response is ignored.
    /// </summary>
    public static void LogKibana(string title, string content)
    {
        // The DTO field is spelled tittle, so that key name is what gets serialized.
        EduGame.APIDataType.LogKibana kibanaRequest = new EduGame.APIDataType.LogKibana
        {
            tittle = title,
            content = content
        };

        var json = JsonConvert.SerializeObject(kibanaRequest);

        var userId = Config.Instance.UserInfo.id;
        APIRequest.CallKibana("/log?userId=", userId, Endpoints.POST, json, (res) => { });
    }

    #endregion

    #region DailyQuest

    /// <summary>
    /// Builds the query by replacing the numbered placeholders. With mapId "m1", npcId "n2" and the
    /// default values it gives ...MapId=m1&amp;NPCId=n2&amp;Value=1&amp;Gold=0&amp;Exp=0.
    /// MaybeCompleteOneQuest is raised only after DailyQuestManager has handled the response.
    /// </summary>
    public static void PostTriggerNPC(string mapId, string npcId, int value = 1, int gold = 0, int exp = 0)
    {
        var json = JsonConvert.SerializeObject(1);

        APIRequest.Call("/dailyquest/trigger-npc?MapId={0}&NPCId={1}&Value={2}&Gold={3}&Exp={4}"
                .Replace("{0}", mapId).Replace("{1}", npcId).Replace("{2}", value.ToString())
                .Replace("{3}", gold.ToString()).Replace("{4}", exp.ToString()),
            Endpoints.POST, json, (res) =>
            {
                DailyQuestManager.Instance.HandleTriggerNPC(res);
                EventManager.Instance.Notify(EventName.MaybeCompleteOneQuest);
            });
    }

    /// <summary>
    /// Posts the competition result and ignores the response.
    /// </summary>
    public static void SaveCompetitionResult(string body)
    {
        var jsonBody = JsonConvert.SerializeObject(body);

        APIRequest.Call("/typing/save-competition-results", Endpoints.POST, jsonBody, (res) => { });
    }

    /// <summary>
    /// onDone receives the raw response before DailyQuestManager processes it, so onDone sees the
    /// manager's state from before this response.
    /// </summary>
    public static void GetDailyQuest(Action<string> onDone = null)
    {
        APIRequest.Call("/dailyquest/user-daily-quest", Endpoints.GET, res =>
        {
            onDone?.Invoke(res);
            DailyQuestManager.Instance.HandleDailyQuestData(res);
        });
    }

    /// <summary>
    /// Shows the overlay with 3f as its last argument and passes the raw achievements response to
    /// DailyQuestManager. isAllLevel is sent as "True" or "False".
    /// </summary>
    public static void GetDailyAchievement(bool isAllLevel = false)
    {
        LoadingManager.Instance.Show(true, null, null, 3f);
        APIRequest.Call("/achievements?isAllLevel=", isAllLevel.ToString(), Endpoints.GET, "",
            res => { DailyQuestManager.Instance.HandleDailyAchievement(res); });
    }

    /// <summary>
    /// Updates an achievement's index with PUT to /achievement, and ProfileManager handles the
    /// answer. The overlay is shown with 10f, a larger value than the 3f used by the reward calls.
    /// </summary>
    public static void PutAchievement(string idAchievement, int index)
    {
        var achievementRequestDto = new BEUpdateAchievementRequestDto()
        {
            achievementId = idAchievement,
            index = index
        };

        LoadingManager.Instance.Show(true, null, null, 10f);
        APIRequest.Call("/achievement", String.Empty, Endpoints.PUT,
            JsonConvert.SerializeObject(achievementRequestDto),
            res => { ProfileManager.Instance.HandlePutAchievement(res); });
    }

    /// <summary>
    /// The quest item's type is sent as its ToString text. The item itself is passed on so the
    /// manager can update that entry.
    /// </summary>
    public static void PostDailyReward(BaseQuestItem item)
    {
        LoadingManager.Instance.Show(true, null, null, 3f);
        APIRequest.Call("/dailyquest/receive-reward?type=", item.Data.type.ToString(), Endpoints.POST, "",
            res => { DailyQuestManager.Instance.HandleDailyRewardItem(res, item); });
    }

    /// <summary>
    /// Uses the same PUT /achievement as PutAchievement but sends only the achievement id, leaving
    /// index at its default. The answer goes to DailyQuestManager together with the item.
    /// </summary>
    public static void PostAchievementReward(BaseQuestItem item)
    {
        LoadingManager.Instance.Show(true, null, null, 3f);

        var achievementRequestDto = new BEUpdateAchievementRequestDto()
        {
            achievementId = item.Data.AchievementId,
        };

        APIRequest.Call("/achievement", String.Empty, Endpoints.PUT,
            JsonConvert.SerializeObject(achievementRequestDto),
            res => { DailyQuestManager.Instance.HandleAchievementRewardItem(res, item); });
    }

    /// <summary>
    /// Serializes the whole gift list as the PUT body; the manager's handler is passed as a method
    /// group.
    /// </summary>
    public static void PutAchievementRewardGift(ListRewardAchievementGift data)
    {
        LoadingManager.Instance.Show(true, null, null, 3f);
        APIRequest.Call("/achievements/reward", String.Empty, Endpoints.PUT, JsonConvert.SerializeObject(data),
            DailyQuestManager.Instance.HandleAchievementRewardGift);
    }

    /// <summary>
    /// Loads the NPC details for daily quests without showing the overlay.
    /// </summary>
    public static void GetNPCsTrigger()
    {
        APIRequest.Call("/dailyquest/npc-detail", String.Empty, Endpoints.GET, String.Empty,
            DailyQuestManager.Instance.HandleGetNPCsTrigger);
    }

    #endregion

    #region Relationship


    #region Gift

    /// <summary>
    /// Success is judged by comparing the response code with SUCCESS_CODE, not by a success flag.
    /// On any other code the server message is shown.
    /// </summary>
    public static void GetListGift()
    {
        APIRequest.Call("/relationship/gift", Endpoints.GET, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPIList<GiftDTO>>(res);

            if (response.code == EduGame.Constants.SUCCESS_CODE)
            {
                SendGiftManager.Instance.InitListGift(response.data);
            }
            else
            {
                Notice.Instance.Show("Thông báo", response.message, "", "Đóng", null, null, true, true);
            }
        });
    }

    /// <summary>
    /// Claims one friend's gift. The overlay's timeout callback shows the request_time_out notice.
    /// On success onDone runs first, then the friend unit applies the returned data. On failure the
    /// server message is shown and onFail runs.
    /// </summary>
    public static void ReceiveGift(AddFriend.FriendUnit sender, System.Action onDone = null,
        System.Action onFail = null)
    {
        var endPoint = "/relationship/received-gift/" + sender.GetUserId();

        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call(endPoint, Endpoints.POST, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPIList<ReceiveGiftResponseDTO>>(res);

            if (response.code == EduGame.Constants.SUCCESS_CODE)
            {
                // The overlay is hidden here on success; on failure the notice hides it (its last argument).
                LoadingManager.Instance.Hide();
                onDone?.Invoke();
                sender.HandleReceivedGiftFromAFriendSuccess(response.data);
            }
            else
            {
                Notice.Instance.Show("Thông báo",
                    response.message,
                    "",
                    "Đóng",
                    null, null, true, true);
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Same request and branching as the FriendUnit overload, but the target id comes from the
    /// row's FriendData and the row applies the result.
    /// </summary>
    public static void ReceiveGift(UIFriendRowView sender, Action onDone = null, Action onFail = null)
    {
        var endPoint = "/relationship/received-gift/" + sender.FriendData.userId;

        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call(endPoint, Endpoints.POST, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPIList<ReceiveGiftResponseDTO>>(res);

            if (response.code == EduGame.Constants.SUCCESS_CODE)
            {
                LoadingManager.Instance.Hide();
                onDone?.Invoke();
                sender.HandleReceivedGiftFromAFriendSuccess(response.data);
            }
            else
            {
                Notice.Instance.Show("Thông báo",
                    response.message,
                    "",
                    "Đóng",
                    null, null, true, true);
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Claims all pending gifts at once. The overlay is hidden as soon as the response arrives,
    /// before any branching. A success with no data shows a notice that all gifts are already
    /// claimed.
    /// </summary>
    public static void ReceiveGifts(Action onDone = null)
    {
        LoadingManager.Instance.Show(true, null, null, 5f);

        APIRequest.Call("/relationship/received-all-gift", Endpoints.POST, (res) =>
        {
            LoadingManager.Instance.Hide();
            var response = JsonConvert.DeserializeObject<DataAPIList<GiftInfoDTO>>(res);

            if (response.code == EduGame.Constants.SUCCESS_CODE)
            {
                onDone?.Invoke();

                if (response.data == null || response.data.Count == 0)
                {
                    Notice.Instance.Show("Thông báo", "Đã nhận hết quà", "", "Đóng", null, null, true, true);
                    return;
                }
                else
                {
                    // Gift amounts are summed per type: GOLD 10, EXP 5 and GOLD 20 give gold 30
                    // and exp 5. Types other than GOLD and EXP are left out of the popup.
                    var gold = new RewardItemDTO();
                    var exp = new RewardItemDTO();

                    foreach (GiftInfoDTO itemDTO in response.data)
                    {
                        if (itemDTO.giftType == RewardTypeEnum.EXP)
                        {
                            exp.RewardType = itemDTO.giftType;
                            exp.Amount += itemDTO.amount;
                        }
                        else if (itemDTO.giftType == RewardTypeEnum.GOLD)
                        {
                            gold.RewardType = itemDTO.giftType;
                            gold.Amount += itemDTO.amount;
                        }
                    }

                    // Only non-zero totals become reward rows, gold first. The popup then shows
                    // them, the friend UI updates and the profile reloads without equipment, so
                    // the permission chain is not restarted.
                    List<RewardItemDTO> items = new List<RewardItemDTO>();

                    if (gold.Amount != 0)
                    {
                        items.Add(gold);
                    }

                    if (exp.Amount != 0)
                    {
                        items.Add(exp);
                    }

                    PopupRewardManager.Instance.ShowReward(items);
                    UIFriend.Instance.HandleQuickReceiveSuccess();

                    GetAndUpdateUserInfo();

                    return;
                }
            }
            else
            {
                Notice.Instance.Show("Thông báo",
                    response.message,
                    "",
                    "Đóng",
                    null, null, true, true);
            }
        });
    }

    /// <summary>
    /// Sends a gift to a friend unit. A response that deserializes to null is only logged and
    /// neither branch runs. A success code lets the unit update itself; any other code shows the
    /// server message.
    /// </summary>
    public static void SendGift(SendGiftRequestDTO giftRequestDto, AddFriend.FriendUnit friendUnit)
    {
        var body = JsonConvert.SerializeObject(giftRequestDto);
        APIRequest.Call("/relationship/send-gift", Endpoints.POST, body, (res) =>
        {
            var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

            if (responseData == null)
            {
                Debug.Log("---------------- NO DATA ----------------SendGiftHandle");
                return;
            }

            if (responseData.code == EduGame.Constants.SUCCESS_CODE)
            {
                friendUnit.HandleSendGiftToAFriendSuccess();
            }
            else
            {
                Notice.Instance.Show("Thông báo",
                    responseData.message,
                    "",
                    "Đóng",
                    null, null, true, true);
            }
        });
    }

    /// <summary>
    /// Row version of SendGift: on success it also passes the chosen gift to the row and raises
    /// MaybeCompleteOneQuest, which the FriendUnit version does not do.
    /// </summary>
    public static void SendGift(SendGiftRequestDTO giftRequestDto, UIFriendRowView friendRow, AddFriend.Gift giftSelected)
    {
        var body = JsonConvert.SerializeObject(giftRequestDto);
        APIRequest.Call("/relationship/send-gift", Endpoints.POST, body, (res) =>
        {
            var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

            if (responseData == null)
            {
                Debug.Log("---------------- NO DATA ----------------SendGiftHandle");
                return;
            }

            if (responseData.code == EduGame.Constants.SUCCESS_CODE)
            {
                friendRow.HandleSendGiftToAFriendSuccess(giftSelected);
                EventManager.Instance.Notify(EventName.MaybeCompleteOneQuest);
            }
            else
            {
                Notice.Instance.Show("Thông báo",
                    responseData.message,
                    "",
                    "Đóng",
                    null, null, true, true);
            }
        });
    }

    /// <summary>
    /// Callback-only version: a failure code shows no notice and only onFail runs. A null response
    /// still calls neither callback.
    /// </summary>
    public static void SendGift(SendGiftRequestDTO giftRequestDto, Action onDone, Action onFail)
    {
        var body = JsonConvert.SerializeObject(giftRequestDto);
        APIRequest.Call("/relationship/send-gift", Endpoints.POST, body, (res) =>
        {
            var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

            if (responseData == null)
            {
                Debug.Log("---------------- NO DATA ----------------SendGiftHandle");
                return;
            }

            if (responseData.code == EduGame.Constants.SUCCESS_CODE)
            {
                onDone?.Invoke();
            }
            else
            {
                onFail?.Invoke();
            }
        });
    }

    #endregion

    #region Chat

    /// <summary>
    /// Paging values are appended directly to the query, and the raw response text goes to onDone.
    /// </summary>
    public static void GetChatList(int pageSize, int pageIndex, Action<string> onDone = null)
    {
        APIRequest.Call("/chat/user?PageIndex=" + pageIndex + "&PageSize=" + pageSize,
            Endpoints.GET, (res) => { onDone?.Invoke(res); });
    }

    /// <summary>
    /// Raises _isFirstMessage before requesting a conversation's history and delivers the raw bytes
    /// to onDone, leaving the string callback null.
    /// </summary>
    public static void GetChatContents(int pageSize, string friendID, Action<byte[]> onDone = null)
    {
        _isFirstMessage = true;

        APIRequest.Call("/chat/get-list?PageSize=" + pageSize + "&FriendId=" + friendID,
            "", Endpoints.GET, "", null, (data) => { onDone?.Invoke(data); });
    }

    /// <summary>
    /// Marks a conversation as seen; onDone runs without looking at the response content.
    /// </summary>
    public static void ChatSeen(string friendId, Action onDone = null)
    {
        APIRequest.Call("/chat/seen?friendId=" + friendId,
            Endpoints.POST, (res) => { onDone?.Invoke(); });
    }

    #endregion

    #region FriendList

    /// <summary>
    /// Each friend-list loader passes the whole deserialized envelope to onDone, code and message
    /// included, so the caller decides how to treat failures. This one uses POST, while the other
    /// list loaders use GET.
    /// </summary>
    public static void GetFriendList(Action<DataAPIList<FriendData>> onDone = null)
    {
        APIRequest.Call("/relationship/get-friends-list",
            Endpoints.POST, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPIList<FriendData>>(res);
                onDone?.Invoke(response);
            });
    }

    public static void GetFriendReceiveList(Action<DataAPIList<FriendData>> onDone = null)
    {
        APIRequest.Call("/relationship/get-user-received",
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPIList<FriendData>>(res);
                onDone?.Invoke(response);
            });
    }

    public static void GetFriendRequestList(Action<DataAPIList<FriendData>> onDone = null)
    {
        APIRequest.Call("/relationship/set-user-requested",
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPIList<FriendData>>(res);
                onDone?.Invoke(response);
            });
    }

    #endregion

    #region Add Friend

    /// <summary>
    /// The keyword is appended to the filter query as given.
    /// </summary>
    public static void GetFriendSearchList(string keyword, Action<DataAPIList<FriendData>> onDone = null)
    {
        APIRequest.Call("/relationship/search-user?filter=" + keyword,
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPIList<FriendData>>(res);
                onDone?.Invoke(response);
            });
    }

    /// <summary>
    /// Cancels a sent friend request. The overlay is hidden on either response code, and the
    /// lowercased server message is shown on failure. This is the only friend action here that also
    /// passes a request-failure callback, and that callback calls onFail.
    /// </summary>
    public static void CancelFriendRequest(FriendData friData, Action onDone = null, Action onFail = null)
    {
        var body = "/relationship/cancel-friend-request?userId=" + friData.userId;

        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call(body,
            Endpoints.POST, (res) =>
            {
                var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

                if (responseData.code == EduGame.Constants.SUCCESS_CODE)
                {
                    LoadingManager.Instance.Hide();
                    onDone?.Invoke();
                }
                else
                {
                    LoadingManager.Instance.Hide();
                    Notice.Instance.Show(responseData.message.ToLower());
                    onFail?.Invoke();
                }
            }, null, (x) =>
            {
                onFail?.Invoke();
            });
    }

    /// <summary>
    /// Removes a friend, with the same overlay handling and branching as CancelFriendRequest but
    /// without a request-failure callback.
    /// </summary>
    public static void UnFriend(string idUser, Action onDone = null, Action onFail = null)
    {
        var body = "/relationship/unfriend?userId=" + idUser;

        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call(body,
            Endpoints.POST, (res) =>
            {
                var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

                if (responseData.code == EduGame.Constants.SUCCESS_CODE)
                {
                    LoadingManager.Instance.Hide();
                    onDone?.Invoke();
                }
                else
                {
                    LoadingManager.Instance.Hide();
                    Notice.Instance.Show(responseData.message.ToLower());
                    onFail?.Invoke();
                }
            });
    }

    /// <summary>
    /// Accepts an incoming request with the same pattern, taking the id from the FriendData.
    /// </summary>
    public static void AcceptFriend(FriendData friData, Action onDone = null, Action onFail = null)
    {
        var body = "/relationship/accept-friend-request?userId=" + friData.userId;

        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call(body,
            Endpoints.POST, (res) =>
            {
                var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

                if (responseData.code == EduGame.Constants.SUCCESS_CODE)
                {
                    LoadingManager.Instance.Hide();
                    onDone?.Invoke();
                }
                else
                {
                    LoadingManager.Instance.Hide();
                    Notice.Instance.Show(responseData.message.ToLower());
                    onFail?.Invoke();
                }
            });
    }

    /// <summary>
    /// Declines an incoming request with the same pattern as AcceptFriend, using the decline path.
    /// </summary>
    public static void DeleteFriendRequest(FriendData friData, Action onDone = null, Action onFail = null)
    {
        var body = "/relationship/decline-friend-request?userId=" + friData.userId;

        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call(body,
            Endpoints.POST, (res) =>
            {
                var responseData = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);
                if (responseData.code == EduGame.Constants.SUCCESS_CODE)
                {
                    LoadingManager.Instance.Hide();
                    onDone?.Invoke();
                }
                else
                {
                    LoadingManager.Instance.Hide();
                    Notice.Instance.Show(responseData.message.ToLower());
                    onFail?.Invoke();
                }
            });
    }


    public static void RequestCount()
    {
        //Số lượng request, hiện đang chưa sử dụng
        APIRequest.Call("/relationship/count-new-request",
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPI<int>>(res);
            });
    }

    /// <summary>
    /// The target user id and the message go in the JSON body. On success onDone runs before the
    /// overlay is hidden, the reverse of the order on the failure path.
    /// </summary>
    public static void SendFriendRequest(string userId, string mess, Action onDone = null, Action onFail = null)
    {
        var body = JsonConvert.SerializeObject(new SendFriendRequestDTO()
        {
            UserId = userId,
            Message = mess
        });
        // The overlay is shown before the request is sent and hidden when the response arrives.
        LoadingManager.Instance.Show(true, () => { Notice.Instance.Show("request_time_out"); }, null);

        APIRequest.Call("/relationship/send-friend-request?userId=",
            Endpoints.POST, body, (res) =>
            {
                var responseCode = JsonConvert.DeserializeObject<EduGame.APIDataType.DataAPI<string>>(res);

                if (responseCode.code == EduGame.Constants.SUCCESS_CODE)
                {
                    onDone?.Invoke();
                    LoadingManager.Instance.Hide();
                }
                else
                {
                    LoadingManager.Instance.Hide();
                    Notice.Instance.Show(responseCode.message.ToLower());
                    onFail?.Invoke();
                }
            });
    }

    #endregion

    #endregion

    #region AddBaby

    /// <summary>
    /// Requests a region's rooms and hides the overlay once the response has been deserialized.
    /// </summary>
    public static void GetListRoom(string region)
    {
        APIRequest.Call(String.Format("/regions/{0}/rooms", region),
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPI<RoomGame>>(res);

                switch (RoomData.Instance.GameType)
                {
                    case Brirovel.Room.GameType.TypingGame:
                        break;
                    case Brirovel.Room.GameType.SailingGame:
                        break;
                    case Brirovel.Room.GameType.MathBattleGame:
                        break;
                }

                LoadingManager.Instance.Hide();
            });
    }

    /// <summary>
    /// Both SendCreateRoom overloads post to /rooms and let RoomData handle the answer. They differ
    /// only in the DTO type and in the last overlay argument: 20f here and 5f for CreateRoomDto.
    /// </summary>
    public static void SendCreateRoom(RoomInfo roomGameInfo)
    {
        var body = JsonConvert.SerializeObject(roomGameInfo);

        LoadingManager.Instance.Show(true, null, null, 20f);

        APIRequest.Call("/rooms",
            Endpoints.POST, body, (res) => { RoomData.Instance.HandleCreateRoom(res); });
    }

    public static void SendCreateRoom(CreateRoomDto roomGameInfo)
    {
        var body = JsonConvert.SerializeObject(roomGameInfo);

        LoadingManager.Instance.Show(true, null, null, 5f);

        APIRequest.Call("/rooms",
            Endpoints.POST, body, (res) => { RoomData.Instance.HandleCreateRoom(res); });
    }

    #endregion

    #region Library

    /// <summary>
    /// Saves the category and page on LibraryControl first, so RequestBuyBook can reload the same
    /// view later. It then builds one of four query shapes, depending on which filters are
    /// non-empty.
    /// </summary>
    public static void GetAndUpdateListBook(string categoryId, Int32 pageResult)
    {
        LibraryControl.Instance.CurrentCategoryId = categoryId;
        LibraryControl.Instance.CurrentPage = pageResult;

        String endpoint = String.Empty;

        // For example, categoryId "" with searchText "cat" skips this branch and takes the next,
        // giving /book/list-books?title=cat&page=2&pageSize=N for page 2, where N is
        // BookNumberInPage.
        if (categoryId != String.Empty && LibraryControl.Instance.searchText != String.Empty)
        {
            endpoint = "/book/list-books" + "?title=" + LibraryControl.Instance.searchText + "&type=" + categoryId +
                       "&page=" + pageResult + "&pageSize=" + LibraryControl.Instance.BookNumberInPage;
        }
        else if (LibraryControl.Instance.searchText != String.Empty)
        {
            endpoint = "/book/list-books" + "?title=" + LibraryControl.Instance.searchText + "&page=" + pageResult +
                       "&pageSize=" + LibraryControl.Instance.BookNumberInPage;
        }
        else if (categoryId != String.Empty)
        {
            endpoint = "/book/list-books" + "?type=" + categoryId + "&page=" + pageResult + "&pageSize=" +
                       LibraryControl.Instance.BookNumberInPage;
        }
        else
        {
            endpoint = "/book/list-books" + "?page=" + pageResult + "&pageSize=" + LibraryControl.Instance.BookNumberInPage;
        }

        APIRequest.Call(endpoint,
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPI<BookListData>>(res);

                // A null envelope still sets MaxPage to 1 and refreshes the page label.
                if (response == null)
                {
                    LibraryControl.Instance.MaxPage = 1;
                    LibraryControl.Instance.SetPageText();
                    return;
                }

                // A pageCount of 0 or below is shown as one page, so an empty result gives MaxPage
                // 1.
                if (response.data.pageCount > 0)
                {
                    LibraryControl.Instance.MaxPage = response.data.pageCount;
                }
                else
                {
                    LibraryControl.Instance.MaxPage = 1;
                }

                // The empty-book state is cleared first and set again below only when the result
                // list has no entries.
                LibraryControl.Instance.SetEmptyBook(false);

                if (response.data.results != null)
                {
                    LibraryControl.Instance.InitDataBook(response.data.results);
                    LibraryControl.Instance.SetPageText();
                }

                if (response.data.results.Count <= 0)
                {
                    Debug.Log("book null");
                    LibraryControl.Instance.SetEmptyBook(true);
                }
            });
    }

    /// <summary>
    /// Buys a book with a GET request and stores the new gold total from the response. It then
    /// reloads the library page using the category and page saved by GetAndUpdateListBook.
    /// </summary>
    public static void RequestBuyBook(string bookId)
    {
        APIRequest.Call("/book/buy?bookId=" + bookId,
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataAPI<Int32>>(res);
                Config.Instance.Gold = response.data;

                GetAndUpdateListBook(LibraryControl.Instance.CurrentCategoryId,
                    LibraryControl.Instance.CurrentPage);
            });
    }

    /// <summary>
    /// Rebuilds the category buttons. Existing ones are reset first, then each non-null category
    /// gets a spawned item. That item receives the category data, adds its button list, is switched
    /// off and is registered with LibraryControl.
    /// </summary>
    public static void GetCategories()
    {
        APIRequest.Call("/book/list-categories",
            Endpoints.GET, (res) =>
            {
                var response = JsonConvert.DeserializeObject<DataListAPI<BookCategoryData>>(res);

                LibraryControl.Instance.ResetBookCategory();

                foreach (var book in response.data)
                {
                    if (book != null)
                    {
                        Library.BookCategory itemLive = LibraryControl.Instance.BookCategorySpawner();
                        itemLive.GetComponent<Library.BookCategory>()
                            ?.GetCategoryData(book);
                        itemLive.GetComponent<Library.BookCategory>()
                            ?.AddButtonList();
                        itemLive.GetComponent<ButtonStatus>()?.SetOff();

                        LibraryControl.Instance.AddBookCategory(itemLive);
                    }
                }
            });
    }

    /// <summary>
    /// Saves the last page read of a book and ignores the response.
    /// </summary>
    public static void SaveReadingPage(string bookId, int readingPage)
    {
        var body = JsonConvert.SerializeObject(new ReadingPage()
        {
            bookId = bookId,
            lastPage = readingPage
        });

        APIRequest.Call("/book/update-read-book",
            Endpoints.POST, body, (res) => { });
    }

    #endregion

    #region Typing

    /// <summary>
    /// Posts the typing result JSON and returns the raw response to onDone.
    /// </summary>
    public static void SendTypingResult(string json, Action<string> onDone)
    {
        APIRequest.Call(Endpoints.CREATE_USER_TYPING_TIME, Endpoints.POST, json, res => { onDone?.Invoke(res); });
    }

    /// <summary>
    /// Sends a POST with no body; the highest level in the response becomes TypingGameCollectData's
    /// latest level.
    /// </summary>
    public static void PostLatestLevel()
    {
        APIRequest.Call(Endpoints.GET_LASTEST_LEVEL, Endpoints.POST, res =>
        {
            var responseData = JsonConvert.DeserializeObject<LevelStatus>(res);
            TypingGameCollectData.Instance.LastestLevel = responseData.data.highestLevel;
        });
    }

    #endregion

    #region User

    /// <summary>
    /// Posts the caller's position JSON and ignores the response.
    /// </summary>
    public static void SaveLastPosition(string json)
    {
        APIRequest.Call("/account/set-user-position", Endpoints.POST, json, (res) => { });
    }

    #endregion

    #region Typing

    /// <summary>
    /// The body parameter is passed as the value for roomId= and the request body is empty; the
    /// typing game parses the exam data itself.
    /// </summary>
    public static void GetRandomTypingData(string body)
    {
        APIRequest.Call("/typing/get-typing-area-exam?roomId=", body, Endpoints.GET, "", res =>
        {
            TypingGame.Instance.TypingDataHandle(res);
        });
    }

    /// <summary>
    /// Shows the overlay with the typing game's timeout popup as its callback, hides it when the
    /// response arrives and hands the data to the typing game.
    /// </summary>
    public static void GetQuestionCertificate()
    {
        LoadingManager.Instance.Show(true, () => TypingGame.Instance.ShowRequestTimeoutPopup(), null, 15f);

        APIRequest.Call("/typing/get-question-certificate", Endpoints.GET, "", res =>
        {
            LoadingManager.Instance.Hide();
            TypingGame.Instance.CertificateDataHandle(res);
        });
    }

    #endregion

    #region DailyBenefit

    /// <summary>
    /// Loads attendance data and, when isGetWheelData is true, chains into GetWheelInfo with
    /// onDone. When it is false, onDone is never called.
    /// </summary>
    public static void GetDailyAttendanceData(bool isGetWheelData = false, Action onDone = null)
    {
        APIRequest.Call("/daily-attendance-check", Endpoints.GET, "", (res) =>
        {
            DailyBenefitManager.Instance.HandleAttendanceData(res);
            if (isGetWheelData)
                GetWheelInfo(onDone);
        });
    }

    /// <summary>
    /// Only two codes have an effect: SUCCESS_CODE calls onDone and ERROR_NOT_FOUND_CODE calls
    /// onFail. Any other code calls neither.
    /// </summary>
    public static void PostCheckIn(Action onDone = null, Action onFail = null)
    {
        APIRequest.Call("/daily-attendance-check/check-in", Endpoints.POST, "", res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<Object>>(res);
            if (response.code == EduGame.Constants.SUCCESS_CODE)
            {
                onDone?.Invoke();
            }
            else if (response.code == EduGame.Constants.ERROR_NOT_FOUND_CODE)
            {
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Claims an accumulation reward by putting the id in the path, so id 3 gives
    /// /daily-attendance-check/accumulation/3. It uses the same two-code handling as PostCheckIn.
    /// </summary>
    public static void ClaimCheckInAccumulation(int id, Action onDone = null, Action onFail = null)
    {
        APIRequest.Call($"/daily-attendance-check/accumulation/{id}", Endpoints.POST, "", res =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<Object>>(res);
            if (response.code == EduGame.Constants.SUCCESS_CODE)
            {
                onDone?.Invoke();
            }
            else if (response.code == EduGame.Constants.ERROR_NOT_FOUND_CODE)
            {
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// The id is serialized on its own, so id 3 is sent as the body 3. The reward popup is shown
    /// even when the response has no data and the list is empty. Afterwards the overlay is hidden
    /// and user info reloads with equipment, which restarts the permission chain. onSuccess runs
    /// last without a null check.
    /// </summary>
    public static void PostBuyWheelTicket(Int32 id, Action onSuccess)
    {
        var endpoint = "/wheel/receive-accummulate";
        var body = JsonConvert.SerializeObject(id);

        APIRequest.Call(endpoint, Endpoints.POST, body, (res) =>
        {
            var response = JsonConvert.DeserializeObject<DataAPI<WheelAccummulation>>(res);
            List<RewardItemDTO> items = new List<RewardItemDTO>();

            if (response.data != null)
                items.Add(response.data);

            PopupRewardManager.Instance.ShowReward(items);

            LoadingManager.Instance.Hide();
            GetAndUpdateUserInfo(true);

            onSuccess.Invoke();
        });
    }

    /// <summary>
    /// onDone runs before DailyBenefitManager handles the wheel data, so it sees the state from
    /// before this response.
    /// </summary>
    public static void GetWheelInfo(Action onDone = null)
    {
        APIRequest.Call("/wheel/wheel-info", Endpoints.GET, "", (res) =>
        {
            onDone?.Invoke();
            DailyBenefitManager.Instance.HandleWheelInfo(res);
        });
    }

    /// <summary>
    /// On success the local ticket count drops by numberSpin and the spin count rises by numberSpin
    /// before the result is handled: 5 tickets and a 3-spin request leave 2 tickets and add 3
    /// spins. The UI is refreshed next, then the spin result is applied. onFail must be non-null,
    /// because it is invoked directly on a request failure.
    /// </summary>
    public static void GetWheelSpin(int numberSpin, Action onFail)
    {
        APIRequest.Call($"/wheel/spin?numOfSpin={numberSpin}", Endpoints.GET, "", (res) =>
        {
            DailyBenefitManager.Instance.WheelTicket -= numberSpin;
            DailyBenefitManager.Instance.TimesOfSpinned += numberSpin;
            UILuckySpin.Instance.UpdateData();

            UILuckySpin.Instance.SetProgress();
            UILuckySpin.Instance.FillProgress();
            UILuckySpin.Instance.SetNumberTicket();

            DailyBenefitManager.Instance.HandleWheelSpin(res);
        }, null, (res) =>
        {
            onFail.Invoke();
        });
    }

    #endregion

    #region Login App

    /// <summary>
    /// Registers an account. Both the success and the failure path hide the overlay after their
    /// callback, and onFail receives the failure text.
    /// </summary>
    public static void Register(string body, Action onDone = null, Action<string> onFail = null)
    {
        APIRequest.Call(Endpoints.REGISTER_APP, Endpoints.POST, body, (res) =>
        {
            onDone?.Invoke();
            LoadingManager.Instance.Hide();
        }, null, (res) =>
        {
            onFail?.Invoke(res);
            LoadingManager.Instance.Hide();
        });
    }

    #endregion

    #region MasterAPI

    #region UserInGame

    /// <summary>
    /// Pages through the master service's online-user list. Each user is stored by Id in
    /// SocketDataManager.UserInGames, with skins resolved from its equipment, and the dictionary is
    /// created when first needed. A later page overwrites an entry with the same Id.
    /// </summary>
    public static void GetListUserInGame(int limit = 100, int offset = 0)
    {
        var endpoint = String.Format(Endpoints.GET_USERS_IN_GAME, limit, offset);
        
        ApiMasterRequest.Call(Endpoints.GET, endpoint, "", (res) =>
        {
            var listUser = JsonConvert.DeserializeObject<List<UserInGame>>(res);
            if (listUser.Count != 0)
            {
                foreach (var item in listUser)
                {
                    if (SocketDataManager.Instance.UserInGames == null)
                    {
                        SocketDataManager.Instance.UserInGames = new ConcurrentDictionary<string, UserInGame>();
                    }

                    item.CharacterEquipments = SkinManager.Instance.GetSkinPlayer(item.Equipment);

                    SocketDataManager.Instance.UserInGames[item.Id] = item;
                }

                // offset grows by the number of users received. Another page is requested while a
                // page holds at least limit - 1 users: with limit 100, a page of 99 or 100 users
                // triggers another call and a page of 98 ends paging.
                offset += listUser.Count;

                if (listUser.Count >= limit - 1)
                {
                    GetListUserInGame(limit, offset);
                }
                else // Call finish
                {
                    // When paging ends, the done flag is set and the collected display names are
                    // logged on one line.
                    SocketDataManager.Instance.IsReceivedDataApiMaster = true;

                    CustomLogger.LogEDG("EDG CALL LIST USERINGAME SUCCESS");

                    var log = "API MASTER --- List user in game";

                    foreach (var item in SocketDataManager.Instance.UserInGames)
                    {
                        log += " --- " + item.Value.DisplayName;
                    }

                    CustomLogger.LogErrorOfOther(log);
                }
            }
            else
            {
                // An empty page also ends paging, with the same flag and log as the branch above.
                SocketDataManager.Instance.IsReceivedDataApiMaster = true;

                CustomLogger.LogEDG("EDG CALL LIST USERINGAME SUCCESS");

                var log = "API MASTER --- List user in game";

                foreach (var item in SocketDataManager.Instance.UserInGames)
                {
                    log += " --- " + item.Value.DisplayName;
                }

                CustomLogger.LogErrorOfOther(log);
            }
        });
    }

    /// <summary>
    /// Fetches one online user from the master service, using UserCallApiInfos as an in-flight set.
    /// A second call for the same id while the first is still awaiting returns a QUIT placeholder
    /// at once instead of sending another request.
    /// </summary>
    public static async Task<UserInGame> GetUserInGame(String userId)
    {
        if (SocketDataManager.Instance.UserCallApiInfos.Contains(userId))
        {
            return new UserInGame()
            {
                Id = userId,
                Status = UserStatus.QUIT
            };
        }

        SocketDataManager.Instance.UserCallApiInfos.Add(userId);

        var endpoint = String.Format(Endpoints.GET_USER_IN_GAME, userId);

        var response = await ApiMasterRequest.CallAsync(Endpoints.GET, endpoint, "");

        // The id is removed after the await whatever the response code, so a later call can query
        // it again.
        if (SocketDataManager.Instance.UserCallApiInfos.Contains(userId))
        {
            SocketDataManager.Instance.UserCallApiInfos.Remove(userId);
        }

        // Both a failed call and a null body return a QUIT placeholder that carries the requested
        // id.
        if (response.ResponseCode != EduGame.Constants.SUCCESS_CODE)
        {
            Debug.LogError("CALL API " + endpoint + " FAIL" + response.ResponseCode);
            return new UserInGame()
            {
                Id = userId,
                Status = UserStatus.QUIT
            };
        }

        var result = JsonConvert.DeserializeObject<UserInGame>(response.Response);

        if (result != null)
        {
            result.CharacterEquipments = SkinManager.Instance.GetSkinPlayer(result.Equipment);
        }
        else
        {
            result = new UserInGame()
            {
                Id = userId,
                DisplayName = "",
                Status = UserStatus.QUIT
            };
        }

        return result;
    }

    #endregion

    #region Map

    /// <summary>
    /// Stores the map list even when it is empty. Only a non-empty list triggers the shop and
    /// ticket loads (when isCallOtherApi is true) and the action.
    /// </summary>
    public static void GetMapsData(bool isCallOtherApi = true, Action action = null)
    {
        ApiMasterRequest.Call(Endpoints.GET, Endpoints.GET_MAPS, "", (res) =>
        {
            var response = JsonConvert.DeserializeObject<List<MapId>>(res);
            Config.Instance.MapIds = response;
            if (response.Count != 0)
            {
                if (isCallOtherApi)
                {
                    GetShopItemsData();
                    GetAllTickets();
                }

                if (action != null)
                {
                    action.Invoke();
                }
            }
        });
    }

    #endregion

    #region SocketIP

    /// <summary>
    /// Posts the server IP constant for a map and passes the connection settings returned by the
    /// master service to Login.Instance.ConnectSocket.
    /// </summary>
    public static void GetConnect(string mapId)
    {
        var endpoint = String.Format(Endpoints.GET_CONNECT_CONFIG, mapId);
        ApiMasterRequest.Call(Endpoints.POST, endpoint, EduGame.Constants.IP_SERVER, (res) =>
        {
            var response =
                JsonConvert.DeserializeObject<EduGame.APIDataType.ConnectMasterResponse>(res);
            Login.Instance.ConnectSocket(response);
        });
    }

    /// <summary>
    /// Loads all rooms of a game type page by page; because it is async void, callers cannot await
    /// it. The loop continues only while LobbyRoomManager.Instance is alive. Unity's object test
    /// treats a destroyed instance as false, so destroying it stops further pages.
    /// </summary>
    public static async void GetListRoomData(Brirovel.Room.GameType gametype, int limit = 100,
        int offset = 0)
    {
        var intGameType = (int) gametype;

        while (LobbyRoomManager.Instance)
        {
            var endpoint = String.Format(Endpoints.GET_ROOMS_GAME, intGameType, limit, offset);
            var response = await ApiMasterRequest.CallAsync(Endpoints.GET, endpoint, "");
            // A failure code ends the loop. The body is parsed as a master error and, if it
            // reports that rooms are not yet ready, the room UI shows that state when it exists.
            if (response.ResponseCode != EduGame.Constants.SUCCESS_CODE)
            {
                var dataResponse = JsonConvert.DeserializeObject<DataApiMaster>(response.Response);

                if (dataResponse.code == EduGame.Constants.ROOM_NOT_YET_READY)
                {
                    if (RoomUI.Instance != null)
                    {
                        RoomUI.Instance.ShowRoomNotReady();
                    }
                }

                break;
            }

            var data = JsonConvert.DeserializeObject<List<RoomGame>>(response.Response);
            Debug.Log("API MASTER " + endpoint + " --- receive data: " + response.Response.Replace("\\", ""));

            foreach (var roomGame in data)
            {
                // Rooms are merged into ListRoomGame by roomId, replacing any entry with the same
                // id; rooms without roomInfo or roomId are skipped.
                if (roomGame.roomInfo?.roomId != null)
                {
                    RoomData.Instance.ListRoomGame[roomGame.roomInfo.roomId] = roomGame;
                }
            }

            // A page smaller than limit is the last one: with limit 100, pages of 100 and 40 rooms
            // mean two calls, after which HandleGetRooms receives the whole dictionary.
            if (data.Count < limit)
            {
                RoomData.Instance.HandleGetRooms(RoomData.Instance.ListRoomGame);
                break;
            }

            offset += data.Count;
        }
    }

    /// <summary>
    /// Posts the server IP constant for the new map, passes the returned settings to
    /// ConnectNewUDPSocket, and then runs onDone.
    /// </summary>
    public static void ChangeMap(string mapId, Action onDone = null)
    {
        var endpoint = String.Format(Endpoints.POST_CHANGE_MAP, mapId);
        ApiMasterRequest.Call(Endpoints.POST, endpoint, EduGame.Constants.IP_SERVER, (res) =>
        {
            var response =
                JsonConvert.DeserializeObject<EduGame.APIDataType.ConnectMasterResponse>(res);

            Login.Instance.ConnectNewUDPSocket(response);

            onDone?.Invoke();
        });
    }
    #endregion

    #endregion
}
