/*
 * Sends the player's last position with the current map id to the API when the application quits.
 * Awake registers the singleton and moves the spawner to the configured spawn place. On quit it
 * reads the third-person camera's parent position, unless none is found, then serializes it as a
 * Position for API.SaveLastPosition.
 */
using UnityEngine;
using Invector.vCharacterController;

public class PlayerPositionSave : MonoBehaviour
{
    /// <summary>
    /// Starts at the origin, so quitting before any position is captured saves (0, 0, 0).
    /// </summary>
    Vector3 playerPosition = new Vector3(0, 0, 0);// for save position of player when back game from webview
    /// <summary>
    /// Overwritten by each Awake, so the most recently loaded instance wins.
    /// </summary>
    public static PlayerPositionSave Instance;
    string accessToken;

    void Awake()
    {
        Instance = this;


        // The spawner move and the token read happen only when a spawner instance already exists.
        if (SpawnerPlaceObject.Instance)
        {
            SpawnerPlaceObject.Instance.transform.position = Config.Instance.SpawnerPlace;
            accessToken = Config.Instance.UserData.data.access_token;
        }
    }

    void OnDestroy()
    {
    }

    void OnApplicationQuit()
    {
        // Must run before saving so the freshly captured position is the one sent.
        CheckPlayerDestroyed();
        SavePlayerPosition();
    }

    void CheckPlayerDestroyed()
    {
        var targetObject = FindObjectOfType<vThirdPersonCamera>();

        if (targetObject != null)
            GetPlayerPosition(targetObject.transform.parent.localPosition);
    }

    public void GetPlayerPosition(Vector3 playerPos)
    {
      
        playerPosition = playerPos;
    }

    public void SavePlayerPosition()
    {
        Position positionPlayer = new Position();
        positionPlayer.x = playerPosition.x;
        positionPlayer.y = playerPosition.y;
        positionPlayer.z = playerPosition.z;
        positionPlayer.mapId = Config.Instance.MapId;
        
        API.SaveLastPosition(Newtonsoft.Json.JsonConvert.SerializeObject(positionPlayer));
       
        string message = $"Player {Config.Instance.UserInfo.displayName} save pos: {Newtonsoft.Json.JsonConvert.SerializeObject(positionPlayer)}";
    }

}
