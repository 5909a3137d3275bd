/*
 * Represents one entry on the map-selection screen. Init hides the buy and info buttons, writes
 * this entry's index into the matching Config.MapIds record and shows that map's connected-player
 * count. OnClickJoinGame writes the chosen map into Config, picks a spawn point, then either asks
 * the API to change map or to connect, and requests NPC positions. A random entry first replaces
 * its own map id and index with a randomly chosen map.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using EduGame.APIDataType;

public class MapItem : MonoBehaviour
{
    [SerializeField] private string mapId;
    [SerializeField] private int indexMap;
    [SerializeField] private Image imgBackground;
    [SerializeField] private Text txtName;

    [SerializeField] private Image imgPopuFill;
    [SerializeField] private Text txtPopulation;

    [SerializeField] private Button btnBuy;
    [SerializeField] private Button btnInfor;
    [SerializeField] private Button btnJoinGame;
    [SerializeField] private bool isRandom;

    void Start()
    {
        btnJoinGame.onClick.AddListener(OnClickJoinGame);
    }

    public void Init()
    {
        btnBuy.gameObject.SetActive(false);
        btnInfor.gameObject.SetActive(false);

        // The index written here is what a random entry later reads back as map.index.
        Singleton<Config>.Instance.MapIds.Find(x => x.id == mapId).index = indexMap;
        var mapData = Singleton<Config>.Instance.MapIds.Find(x => x.id == this.mapId);
        txtPopulation.text = mapData.connectedCount.ToString();
    }

    public void OnClickJoinGame()
    {
        Login.Instance.ShowLoadingSocket();

        if (isRandom)
        {
            // The integer Random.Range excludes its upper bound, so any MapIds entry can be
            // picked. Overwriting the fields means GetMapId then returns the last randomly chosen
            // map.
            var map = Singleton<Config>.Instance.MapIds[Random.Range(0, Singleton<Config>.Instance.MapIds.Count)];
            indexMap = map.index;
            mapId = map.id;
        }

        Singleton<Config>.Instance.IndexMap = indexMap;
        var _mapId = Singleton<Config>.Instance.MapIds.Find(x => x.id == mapId);

        Singleton<Config>.Instance.MapId = _mapId.id;        

        Login.Instance.HideMapSelection();
        CustomLogger.LogJALBEBEX("JALBEBEX MAP ID SELECTED: " + mapId);
        // Rejoining the last used map restores the saved coordinates; any other map uses one of
        // its default positions, chosen at random.
        if (Singleton<Config>.Instance.MapId.Equals(Singleton<Config>.Instance.UserInfo.lastSelectedMapId))
        {
            Singleton<Config>.Instance.SpawnerPlace = new Vector3(Singleton<Config>.Instance.UserInfo.playerPositionX,
                                                                    Singleton<Config>.Instance.UserInfo.playerPositionY,
                                                                    Singleton<Config>.Instance.UserInfo.playerPositionZ);
        }
        else
        {
            var positions = _mapId.defaultPositions[Random.Range(0, _mapId.defaultPositions.Count)];
            Singleton<Config>.Instance.SpawnerPlace = new Vector3(positions.playerPositionX,
                                                                    positions.playerPositionY,
                                                                    positions.playerPositionZ);
        }

        // The flag is consumed here, so the next join connects normally instead of changing map.
        if (Singleton<Config>.Instance.IsChangeMap)
        {
            Singleton<Config>.Instance.IsChangeMap = false;
            API.ChangeMap(_mapId.id);
        }
        else
        {
            API.GetConnect(Singleton<Config>.Instance.MapId);
        }
        API.GetNpcPosition(null);
    }

    public string GetMapId()
    {
        return mapId;
    }
}
