/*
 * Lets code on other threads hand work to Unity's main thread. Callers add actions to one of four
 * locked queues, and Update drains them each frame in a fixed order with per-frame limits. The
 * same persistent object tracks the active scene name and handles the forced return to login,
 * which shows an error, freezes game time, closes the sockets and loads the Login scene. Plain
 * data classes for quiz state, map users, rooms, equipment updates and login users follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using EduGame;
using UnityEngine;
using UnityEngine.SceneManagement;

internal class UnityMainThread : MonoBehaviour
{
    private Queue<System.Action> popupQueue = new Queue<System.Action>();
    private Queue<System.Action> exceptionQueue = new Queue<System.Action>();
    private Queue<System.Action> syncQueue = new Queue<System.Action>();
    private Queue<System.Action> receiveSyncQueue = new Queue<System.Action>();

    internal static UnityMainThread Instance;

    private void Awake()
    {
        // Only the first instance survives scene loads; any later copy destroys its own GameObject
        // before touching Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Starting as a single space means the first Update records the active scene, unless that
    /// scene's name is itself a single space.
    /// </summary>
    private string tempScene = " ";
    private string nameCurrentScene;
    public string NameCurrentScene { get => nameCurrentScene; }

    void Update()
    {
        if (tempScene != SceneManager.GetActiveScene().name)
        {
            nameCurrentScene = SceneManager.GetActiveScene().name;
            tempScene = nameCurrentScene;
        }

        // Each queue is drained while its lock is held, so other threads adding to that queue wait
        // until the frame's batch finishes. Sync actions run first, then received ones, then
        // popups, then at most one exception action.
        lock (syncQueue)
        {
            // Runs up to NUMBER_OF_SOCKET_MSG actions per frame; the rest wait for later frames in
            // arrival order.
            for (int i = 0; i < Constants.NUMBER_OF_SOCKET_MSG && syncQueue.Count > 0; i++)
                syncQueue.Dequeue()();
        }

        lock (receiveSyncQueue)
        {
            for (int i = 0; i < Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME && receiveSyncQueue.Count > 0; i++)
                receiveSyncQueue.Dequeue()();
        }

        lock (popupQueue)
        {
            for (int i = 0; i < Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME && popupQueue.Count > 0; i++)
                popupQueue.Dequeue()();
        }

        // Only one exception action runs per frame, so several queued errors play out over
        // successive frames.
        lock (exceptionQueue)
        {
            if (exceptionQueue.Count > 0)
                exceptionQueue.Dequeue()();
        }
    }

    /// <summary>
    /// ACTION POP UP
    /// </summary>
    internal void StartAnAction(System.Action newPopup)
    {
        lock (popupQueue)
            popupQueue.Enqueue(newPopup);
    }
    /// <summary>
    /// ACTION SYNC
    /// </summary>
    internal void StartSyncAction(System.Action sync)
    {
        lock (syncQueue)
        {
            syncQueue.Enqueue(sync);
        }
    }

    /// <summary>
    /// ACTION RECEIVE SYNC
    /// </summary>
    internal void StartReceiveSyncAction(System.Action received)
    {
        lock (receiveSyncQueue)
        {
            receiveSyncQueue.Enqueue(received);
        }
    }
    internal void StartExceptionAction(System.Action exception)
    {
        lock (exceptionQueue)
        {
            exceptionQueue.Enqueue(exception);
        }
    }

    /// <summary>
    /// Clears only pending popup actions; the exception and receive queues have their own drop
    /// methods, and the sync queue has none.
    /// </summary>
    public void DropActionQueue()
    {
        lock (popupQueue)
        {
            popupQueue.Clear();
        }
    }

    public void DropExceptionQueue()
    {
        lock (exceptionQueue)
        {
            exceptionQueue.Clear();
        }
    }

    public void DropReceiveSyncQueue()
    {
        lock (receiveSyncQueue)
        {
            receiveSyncQueue.Clear();
        }
    }

    public void ShowErrorPopup(string content = "Tài khoản bị đăng nhập từ một nơi khác.")
    {
        CustomLogger.LogEDG("EDG ShowErrorPopup Stacktrace: " + Environment.StackTrace);

        Singleton<Notice>.Instance.Show("Error", content, "", "Đóng", null, () => ReturnToLogin());

        // Setting timeScale to 0 pauses scaled time, which is why the automatic logout below waits
        // with WaitForSecondsRealtime.
        Time.timeScale = 0;

        Singleton<PingChecker>.Instance.StopPing();

        if (Login.Instance)
        {
            Login.Instance.ReceiveKeyCode(false);
        }

        // Logout happens five real seconds later even if the popup is never closed; if the popup
        // is closed first, ReturnToLogin runs twice.
        StartCoroutine(AutomaticLogout());
    }

    private IEnumerator AutomaticLogout()
    {
        yield return new WaitForSecondsRealtime(5);
        ReturnToLogin();
    }

    public void ReturnToLogin()
    {
        CustomLogger.LogEDG("EDG ReturnToMainMenu Stacktrace: " + Environment.StackTrace);

        API.LogKibana("ReturnToMainMenu", Environment.StackTrace);

        Singleton<Config>.Instance.ResetDataLogout();

        CloseAllSockets();

        // The SceneStatus check keeps a second call from loading the Login scene again while it is
        // already loading or shown.
        if (Singleton<Config>.Instance.SceneStatus != SceneStatus.IS_LOADING_LOGIN_SCENE &&
            Singleton<Config>.Instance.SceneStatus != SceneStatus.IN_LOGIN_SCENE)
        {
            Singleton<Config>.Instance.SceneStatus = SceneStatus.IS_LOADING_LOGIN_SCENE;

            Singleton<SceneBase>.Instance.LoadScene("Login", LoadSceneMode.Single);
        }

        // Restores the normal time scale that ShowErrorPopup set to 0.
        Time.timeScale = 1;
    }


    /// <summary>
    /// Being async void, it returns to the caller at the await, so ReturnToLogin goes on to load
    /// the scene before the sockets close. The sockets close timeDelay ms (500 by default) after
    /// the end-connect message is sent.
    /// </summary>
    public static async void CloseAllSockets(int timeDelay = 500)
    {
        Singleton<Config>.Instance.ResetDataLogout();

        SslSocket.SocketService.SocketMainService.SendEndConnect();
        await Task.Delay(timeDelay);
        SyncSocket.CloseSocket();
        SslSocket.SocketService.SocketMainService.CloseSocket();

    }

    private void OnApplicationQuit()
    {
        CloseAllSockets(500);
    }
}

public class CurrentStateDTO
{
    public int TotalQuestion { get; set; }
    public int CurrentQuestion { get; set; }
    public string QuestionId { get; set; }
    public List<string> ListPlayerAnswered { get; set; }

    public string Question { get; set; }
    public float Time { get; set; }
    public bool IsAnswered { get; set; }
    public List<Brirovel.Common.DTO.PlayerScoreBoard> ListPlayer { get; set; }
}
[Serializable]
public class UserInMap
{
    public string UserId { get; set; }
    public string PlayerName { get; set; }
    public int Level { get; set; }
    public Dictionary<Brirovel.Common.Enum.BodyPositionEnum, string> CharacterEquipments { get; set; }
}

namespace Brirovel.Common.DTO {
public class RoomInfo
{
    public string RegionId { get; set; }
    public string RoomName { get; set; }
    public string RoomId { get; set; }
    public string RoomOwner { get; set; }
    public string Password { get; set; }
    public Brirovel.Room.GameType GameType { get; set; }
    public List<Brirovel.Common.DTO.UserInfo> listUsers { get; set; }
    public List<Brirovel.Common.DTO.TeamInfo> ListTeamInfos { get; set; }

}
}

public class UpdateCharacterEquipment
{
    public string UserId { get; set; }
    public Dictionary<Brirovel.Common.Enum.BodyPositionEnum, string> CharacterEquipments { get; set; }
    public string UserName { get; set; }
    public string DisplayName { get; set; }
}

public class User
{
    public string userName;
    public string password;
    public string first_name;
    public string last_name;
    public string address;
    public string school_name;
    public string email;
    public string grade_id;
    public string accessToken;
    public int provider;

    /// <summary>
    /// The (userName, password) and (accessToken, providerId) constructors differ only in the
    /// second argument's type, so passing an int picks the token constructor.
    /// </summary>
    public User(string userName, string password)
    {
        this.userName = userName;
        this.password = password;
    }

    public User(string accessToken, int providerId)
    {
        this.accessToken = accessToken;
        this.provider = providerId;
    }

    public User(string userName, string password, string first_name, string last_name, string address, string school_name, string email, string grade_id) : this(userName, password)
    {
        this.first_name = first_name;
        this.last_name = last_name;
        this.address = address;
        this.school_name = school_name;
        this.email = email;
        this.grade_id = grade_id;
    }

    /// <summary>
    /// Serializes every public field, including password and accessToken, as JSON.
    /// </summary>
    public override string ToString()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }
}
