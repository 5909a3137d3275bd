/*
 * Builds a clickable list of map areas from LstAreaInfo, and each entry moves the player to that
 * area. Start creates the rows once, and the area button opens or closes the list, using header
 * sprites at index 1 when open and index 0 when closed. Each spawned AreaInMapUI gets a callback
 * that highlights that row and moves the player. _lstAreaItem holds the spawned rows, and
 * CreateArea, ResetItem and RemoveArea all work from it.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = System.Object;

public class AreaInMap : MonoBehaviour
{
    [SerializeField] private MapInfo mapInfo;
    [SerializeField] private Button btnArea;
    [SerializeField] private Transform lstArea;
    [SerializeField] private Image imgbg;
    [SerializeField] private Image imgTitle;
    [SerializeField] private AreaInMapUI areaInMapUi;
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private List<Sprite> lstImgTitle;
    [SerializeField] private List<Sprite> lstImgBg;
    [SerializeField] private List<Sprite> lstImgBgItem;
    [SerializeField] private List<Sprite> lstImgTitleItem;
    /// <summary>
    /// Stays false until the first click, so mapInfo.InitMapInfo receives true on the first click
    /// only.
    /// </summary>
    private bool _isClick = false;
    private bool _isOpenLstArea = false;
    private List<AreaInMapUI> _lstAreaItem = new List<AreaInMapUI>();

    public List<AreaInMapInfo> LstAreaInfo;

    private void OnEnable()
    {
        // Shows every row unselected each time this object is enabled; on the first enable the
        // list is still empty, so nothing changes.
        ResetItem();
    }

    private void Start()
    {
        CreateArea();
        btnArea.onClick.AddListener(OnClickArea);
    }

    private void OnClickArea()
    {
        _isOpenLstArea = !_isOpenLstArea;
        lstArea.gameObject.SetActive(_isOpenLstArea);

        if (_isOpenLstArea && lstArea.childCount == 0)
        {
            CreateArea();
        }

        if (_isOpenLstArea)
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

        mapInfo.InitMapInfo(_isClick == false);
        _isClick = true;
    }

    private void CreateArea()
    {
        // Only an empty list gets filled, so repeated calls do not duplicate rows.
        if (_lstAreaItem.Count == 0)
        {
            for (int i = 0; i < LstAreaInfo.Count; i++)
            {
                // Copies the loop index so each click callback refers to its own row and area, not
                // to the final value of i.
                int tempInx = i;
                AreaInMapUI areaInMapItem = Instantiate(areaInMapUi, lstArea);
                _lstAreaItem.Add(areaInMapItem);
                _lstAreaItem[tempInx].InitInfo(LstAreaInfo[i], () =>
                {
                    mapInfo.ResetItem();
                    _lstAreaItem[tempInx].ResetItem(true, lstImgBgItem[1],  lstImgTitleItem[1]);
                    Config.Instance.MyPlayer.MoveToPos(LstAreaInfo[tempInx].posInMap, false);
                });
            }
        }
    }

    public void ResetItem()
    {
        for (int i = 0; i < _lstAreaItem.Count; i++)
        {
            _lstAreaItem[i].ResetItem(false, lstImgBgItem[0],  lstImgTitleItem[0]);
        }
    }

    public void ResetDataArea()
    {
        // Clearing the list first lets CreateArea refill it from the current LstAreaInfo;
        // ResetItem then shows every new row unselected.
        RemoveArea();
        CreateArea();
        ResetItem();
    }

    private void RemoveArea()
    {
        for (int i = 0; i < _lstAreaItem.Count; i++)
        {
            Destroy(_lstAreaItem[i].gameObject);
        }

        _lstAreaItem.Clear();
    }
}
