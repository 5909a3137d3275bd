/*
 * Shows the list of MapItem entries and handles the back button. Init activates the panel and
 * refreshes every entry. Back rejoins the current map while a map change is in progress; otherwise
 * it returns to the login form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class MapSelection : MonoBehaviour
{
    [SerializeField] private Button btnBack;
    [SerializeField] private Transform mapHolder;
    [SerializeField] List<MapItem> mapItems;
    
    private float _time;

    private void Start()
    {
        btnBack.onClick.AddListener(OnClickBack);
    }

    public void Init()
    {
        gameObject.SetActive(true);
        GetMapIds();
    }

    void GetMapIds()
    {
        foreach (var item in mapItems)
        {
            item.Init();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnClickBack()
    {
        var _user = new User(Singleton<Config>.Instance.UserName, Singleton<Config>.Instance.Password);
        gameObject.SetActive(false);
        // Equipment is cleared before either path is taken.
        Singleton<SkinManager>.Instance.EquipmentUsers.Clear();
        // During a map change, going back means staying: the entry whose id equals Config.MapId is
        // joined again, which also consumes IsChangeMap; if no entry matches, nothing further
        // happens.
        if (Singleton<Config>.Instance.IsChangeMap)
        {
            foreach (var item in mapItems)
            {
                if (item.GetMapId().Equals(Singleton<Config>.Instance.MapId))
                {
                    item.OnClickJoinGame();
                    break;
                }
            }
        }
        else
        {
            Login.Instance.ShowLoginForm();
        }
    }
}
