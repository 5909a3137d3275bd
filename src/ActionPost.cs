/*
 * Renders one activity-history post card. Init stores the post, picks its icon, resolves the
 * received items, fills the reward strip and the text fields, then forces a layout rebuild.
 * GetListItem matches each received item id against the shop clothes list and the ticket list held
 * by the shop and inventory managers, copying the received amount onto each match. LoadListItem
 * then instantiates PostItem children in a fixed order: exp, then gold, then the matched items.
 * Start wires the like, comment and share buttons to handlers with empty bodies.
 */
using System;
using System.Collections.Generic;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActionPost : MonoBehaviour
{
    [Header("Text")]
    [SerializeField] private TextMeshProUGUI txtDate;
    [SerializeField] private TextMeshProUGUI txtContent;
    [SerializeField] private TextMeshProUGUI txtNumberLike;
    [SerializeField] private TextMeshProUGUI txtNumberComment;
    [SerializeField] private TextMeshProUGUI txtNumberShare;

    [Header("Button")] 
    [SerializeField] private Button btnEdit;
    [SerializeField] private Button btnLike;
    [SerializeField] private Button btnComment;
    [SerializeField] private Button btnShare;
        
    [Header("Image")]
    [SerializeField] private Image mainIcon;
    [SerializeField] private List<Image> lstImage;
    [SerializeField] private PostItem postItem;
    [SerializeField] private Transform postItemContainer;
    [SerializeField] private RectTransform rectItem;

    private List<ItemInfo> _listItem = new List<ItemInfo>();
    private ActionHistoryPost _curPost;

    void Start()
    {
        btnLike.onClick.AddListener(OnClickLike);
        btnComment.onClick.AddListener(OnClickComment);
        btnShare.onClick.AddListener(OnClickShare);
    }
    
    public void Init(ActionHistoryPost postData,  List<Sprite> listPostIcon)
    {
        _curPost = postData;
        // The post type enum value is cast and used as a list index, so listPostIcon needs one
        // sprite for every type value, in enum order.
        mainIcon.sprite = listPostIcon[(int)postData.type];
        // Cleared before matching so a reused card does not keep the previous post's items.
        _listItem.Clear();
        postItemContainer.gameObject.SetActive(true);
        
        GetListItem(postData);
        LoadListItem();
        SetPostData();
        
        // The layout is rebuilt at once so the card's size reflects the newly added reward cells
        // in this same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectItem);
    }

    private void SetPostData()
    {
        txtDate.text = _curPost.createdAt.ToString();
        txtContent.text = _curPost.description.ToString();
        txtNumberLike.text = _curPost.totalLike.ToString();
        txtNumberComment.text = _curPost.totalComment.ToString();
        txtNumberShare.text = _curPost.totalShare.ToString();
    }

    private void LoadListItem()
    {
        // Hides the strip when there is no item, gold or exp to show. Execution does not return
        // here, so the clear below still runs.
        if (_listItem.Count == 0 && _curPost.goldReceived == 0 && _curPost.expReceived == 0)
        {
            postItemContainer.gameObject.SetActive(false);
        }
        
        ClearListItem();
        
        if (_curPost.expReceived != 0)
        {
            var item = Instantiate(postItem, postItemContainer);
            item.InitExp(_curPost.expReceived);
        }

        if (_curPost.goldReceived != 0)
        {
            var item = Instantiate(postItem, postItemContainer);
            item.InitGold(_curPost.goldReceived);
        }

        for (var i = 0; i < _listItem.Count; i++)
        {
            var item = Instantiate(postItem, postItemContainer);
            item.Init(_listItem[i]);
        }
    }

    private void ClearListItem()
    {
        // Destroy only takes effect at the end of the frame, so the old children still exist while
        // the new ones are being added.
        var items = postItemContainer.GetComponentsInChildren<PostItem>();

        if (items != null)
        {
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }   
        }
    }

    private void GetListItem(ActionHistoryPost postData)
    {
        var shopData = Singleton<ShopManager>.Instance.ShopClothesDatas;
        var ticketData = Singleton<InventoryManager>.Instance.AllTickets;
        
        foreach (var i in postData.listItemReceived)
        {
            for (int j = 0; j < shopData.Count; j++)
            {
                // An id that matches in both lists, or matches more than one entry, adds one entry
                // per match.
                if(shopData[j].itemId.Equals(i.itemId))
                {
                    // The amount is written onto the shop manager's own entry before it is added,
                    // so that shared entry keeps this post's amount afterward.
                    shopData[j].amount = i.amount;
                    _listItem.Add(shopData[j]);
                }
            }

            for (int k = 0; k < ticketData.Count; k++)
            {
                if (ticketData[k].id.Equals(i.itemId))
                {
                    ItemInfo item = ticketData[k];
                    item.amount = i.amount;
                    _listItem.Add(item);
                }
            }
        }
    }
    
    private void OnClickShare()
    {
    }

    private void OnClickComment()
    {
    }

    private void OnClickLike()
    {
    }
}
