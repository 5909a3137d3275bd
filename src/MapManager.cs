/*
 * Instantiates the current map prefab when the scene wakes, publishes its default position into
 * Config, and enables the minimap if the global UI already exists.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager Instance;

    private Map map;

    void Awake()
    {
        Instance = this;
        LoadMap();
    }

    private void LoadMap()
    {
        int index = Singleton<Config>.Instance.IndexMap;
        // Config.IndexMap chooses the prefab name from Config.MapNames, and the prefab is loaded
        // from the Resources path Map/<name>.
        map = Instantiate(Resources.Load<Map>("Map/" + Config.MapNames[index]));
        
        // Config.DefaultPosition is a static field, so it keeps this map's spawn point for any
        // later readers.
        Config.DefaultPosition = map.GetDefaultPosition();
        if (UIGlobal.Instance) UIGlobal.Instance.MiniMap.SetMiniMap(true);
    }
}
