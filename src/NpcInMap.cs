/*
 * Controls the map panel's collapsible NPC list, whose button toggles the list and its open or
 * closed sprites. Rows are built from the NpcInmapInfo assets on first open. Clicking a row clears
 * all highlights through MapInfo, highlights that row, sets the player's NPC target and moves the
 * player to the NPC's map position. Sprite lists use index 0 for closed or unselected and 1 for
 * open or selected.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NpcInMap : MonoBehaviour
{
    private List<NpcInMapUI> lstNpcItem = new List<NpcInMapUI>();
    [SerializeField]
    private MapInfo mapInfo;
    [SerializeField] private List<NpcInmapInfo> lstNpcInfo;
    [SerializeField]
    private NpcInMapUI npcInMapUI;
    [SerializeField]
    private Button btnNpc;
    [SerializeField] private Transform lstNpc;
    [SerializeField]
    private Image imgbg;
    [SerializeField]
    private Image imgTitle;
    [SerializeField]
    private TextMeshProUGUI txtTitle;
    [SerializeField] private List<Sprite> lstImgBg;
    [SerializeField] private List<Sprite> lstImgTitle;
    [SerializeField] private List<Sprite> lstImgBgItem;
    [SerializeField] private List<Sprite> lstImgTitleItem;

    private bool _isOpenLstNpc;
    private bool _isClick;

    private void OnEnable()
    {
        // Clears row highlights each time the panel is enabled.
        ResetItem();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The list starts closed, so this first toggle opens it and builds the rows.
        OnClickNpcs();
        
        btnNpc.onClick.AddListener(OnClickNpcs);
    }
    private void OnClickNpcs()
    {
        _isOpenLstNpc = !_isOpenLstNpc;
        
        lstNpc.gameObject.SetActive(_isOpenLstNpc);
        // Rows are built only while the container is empty, so reopening reuses them.
        if (_isOpenLstNpc&&lstNpc.childCount==0)
        {
            CreateNpc();
        }

        if (_isOpenLstNpc)
        {
            imgbg.sprite = lstImgBg[1];
            imgTitle.sprite = lstImgTitle[1];
            txtTitle.fontStyle = FontStyles.Bold;
        }
        else
        {
            imgbg.sprite = lstImgBg[0];
            imgTitle.sprite = lstImgTitle[0];
            txtTitle.fontStyle = FontStyles.Normal;
        }
        // The first toggle asks MapInfo for the delayed layout rebuild, and later toggles ask for
        // an immediate one.
        mapInfo.InitMapInfo(!_isClick);
        _isClick = true;
    }

    private void CreateNpc()
    {
        for (int i = 0; i < lstNpcInfo.Count; i++)
        {
            var npcItem = Instantiate(npcInMapUI, lstNpc);
            lstNpcItem.Add(npcItem);
            // Copying i gives each click handler its own index. The loop variable is shared across
            // iterations and would read the final count in every handler.
            var index = i;
            lstNpcItem[index].InitInfo( lstNpcInfo[i],()=>
            {
                mapInfo.ResetItem();
                lstNpcItem[index].ResetItem(true,lstImgBgItem[1],lstImgTitleItem[1]);
                Config.Instance.MyPlayer.IdNpcTarget = lstNpcItem[index].IdNpc;
                Config.Instance.MyPlayer.MoveToPos(lstNpcInfo[index].posInMap, false);
            });
        }
    }

    void RemoveDataNpc()
    {
        for (int i = 0; i < lstNpcItem.Count; i++)
        {
            Destroy(lstNpcItem[i].gameObject);
        }
        lstNpcItem.Clear();
    }

    public void ResetItem()
    {
        for (int i = 0; i < lstNpcItem.Count; i++)
        {
            lstNpcItem[i].ResetItem(false,lstImgBgItem[0],lstImgTitleItem[0]);
        }
    }
    public void ResetDataNpc()
    {
        RemoveDataNpc();
        CreateNpc();
        ResetItem();
    }
}
