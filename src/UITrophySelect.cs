/*
 * Lists the profile's achievements that have a non-zero Milestone as TropyItem views and lets the
 * user equip or unequip the last selected one. Init resets the buttons and the last selection,
 * then ShowTropyItems reuses pooled views before creating new ones. Select and Cancel send an
 * equip or unequip request for ProfileManager.TrophyLastSelected. A left click whose raycast hits
 * nothing on layer 12 disables both buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITrophySelect : MonoBehaviour
{
    [SerializeField] private Button btnSelect;
    [SerializeField] private Button btnCancel;
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnClose1;
    [SerializeField] private Transform content;
    [SerializeField] private TropyItem tropyItem;
    [SerializeField] private TextMeshProUGUI txtNoti;

    /// <summary>
    /// _items pools every view ever created, _temp is a copy made on each refresh to hand out those
    /// views, and tropyItems holds the views shown in the current refresh.
    /// </summary>
    private Queue<TropyItem> _items = new Queue<TropyItem>();
    private Queue<TropyItem> _temp;
    private List<TropyItem> tropyItems = new List<TropyItem>();

    #region dataControl
    [SerializeField] private GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;
    EventSystem m_EventSystem;
    #endregion

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnClose1.onClick.AddListener(OnClickClose);
        btnSelect.onClick.AddListener(OnClickSelect);
        btnCancel.onClick.AddListener(OnclickCancel);
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0)) //Check if the left Mouse button is clicked
        {
            //Set up the new Pointer Event
            m_PointerEventData = new PointerEventData(m_EventSystem);
            //Set the Pointer Event Position to that of the mouse position
            m_PointerEventData.position = Input.mousePosition;

            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();

            //Raycast using the Graphics Raycaster and mouse click position
            m_Raycaster.Raycast(m_PointerEventData, results);
            
            // results lists every UI graphic under the pointer, and the buttons stay as they are
            // if at least one hit is on layer 12.
            if (results.Select(x => x.gameObject.layer).Contains(12) == false)
            {
                SetActionButtonbtnCancel(false);
                SetActionButtonbtnSelect(false);
            }
        }
    }

    public void Init()
    {
        SetActionButtonbtnCancel(false);
        SetActionButtonbtnSelect(false);
        this.gameObject.SetActive(true);
        txtNoti.gameObject.SetActive(false);
        // The selection is cleared so Select and Cancel do nothing until a new trophy is chosen.
        ProfileManager.Instance.TrophyLastSelected = null;
        ShowTropyItems();
    }

    public void ShowTextNoti()
    {
        if (tropyItems.Count == 0)
        {
            txtNoti.gameObject.SetActive(true);
            txtNoti.text = "Bạn chưa sở hữu danh hiệu nào!!";
            btnCancel.gameObject.SetActive(false);
            btnSelect.gameObject.SetActive(false);
        }
        else
        {
            btnCancel.gameObject.SetActive(true);
            btnSelect.gameObject.SetActive(true);
        }
    }
    public void ShowTropyItems()
    {
        // Dequeuing from the copy hands out views without removing them from _items, so later
        // refreshes can use them again. For example, with 3 pooled views and 5 qualifying
        // achievements, 3 are reused and 2 are created and added to the pool.
        _temp = new Queue<TropyItem>(_items);
        tropyItems.Clear();
        content.gameObject.SetActive(true);
        foreach (var item in _temp)
        {
            // Every pooled view is hidden first, and those not reused in this refresh stay hidden.
            item.gameObject.SetActive(false);
        }
        for (int i = 0; i < ProfileManager.Instance.ProfileAchivements.Count; i++)
        {
            BEAchievementDto itemData = ProfileManager.Instance.ProfileAchivements[i];
            // Achievements with a Milestone of 0 get no view.
            if (itemData.Milestone != 0)
            {
                if (_temp.Count > 0)
                {
                    TropyItem obj_reuse = _temp.Dequeue();
                    obj_reuse.gameObject.SetActive(true);
                    obj_reuse.Init(itemData);
                    tropyItems.Add(obj_reuse);
                }
                else
                {
                    TropyItem obj_new = Instantiate(tropyItem, content);
                    obj_new.Init(itemData);
                    _items.Enqueue(obj_new);
                    tropyItems.Add(obj_new);
                }
            }
        }
    }

    public TropyItem GetTropyItem(string id)
    {
        // When no shown item has the id, the first shown item is returned instead.
        TropyItem itemTemp = tropyItems.FirstOrDefault(x => x.AchievementItem.AchievementId.Equals(id));
        if (itemTemp != null)
        {
            return itemTemp;
        }
        else
        {
            return tropyItems[0];
        }
    }

    public void SetActionButtonbtnCancel(bool isActive)
    {
        btnCancel.interactable = isActive;
    }

    public void SetActionButtonbtnSelect(bool isActive)
    {
        btnSelect.interactable = isActive;
    }
    private void OnClickClose()
    {
        UIProfile.Instance.ShowTrophyItems();
        ProfileManager.Instance.TrophyLastSelected = null;
        this.gameObject.SetActive(false);
    }
    private void OnClickSelect()
    {
        // At five equipped trophies no request is sent and Select is disabled.
        if (ProfileManager.Instance.ListTrophy.Count == 5)
        {
            Notice.Instance.Show("Thông báo", "Bạn đã đeo đủ 5 danh hiệu", "", "Đóng", null, null, true, true);
            this.SetActionButtonbtnSelect(false);
        }
        else
        {
            BEAchievementDto itemData = ProfileManager.Instance.TrophyLastSelected;
            if (itemData!= null)
            {
                API.EquipmentTrophy(itemData.AchievementId, EquipAchivementType.EQUIPMENT);
            }
        }
    }
    private void OnclickCancel()
    {
        BEAchievementDto itemData = ProfileManager.Instance.TrophyLastSelected;
        if (itemData != null)
        {
            API.EquipmentTrophy(itemData.AchievementId, EquipAchivementType.UNEQUIPMENT);
        }
    }
}
