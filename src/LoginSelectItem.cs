/*
 * Represents one selectable clothing slot on the character-creation screen. Init binds it to a
 * shop item, to the PartChange that previews that body part and to the list of sibling slots. A
 * click or SelectItem previews the item, records it in SkinManager, clears the other slots of the
 * same body part and toggles this slot, so clicking a selected slot again removes that part. After
 * each change Login is asked to recheck the map button.
 */
using UnityEngine;
using UnityEngine.UI;
using Brirovel.Common.Enum;

public class LoginSelectItem : MonoBehaviour
{    
    [SerializeField] private Button btnChangePart;
    [SerializeField] GameObject objSelected;
    private int _index;

    [HeaderAttribute("Image Item")]
    [SerializeField] Image imgItem;
    [SerializeField] Common.ListImage imgItems;

    public bool Selected { get; set; }
    private PartChange _partChange;
    private ItemInfo _itemData;
    private System.Collections.Generic.List<LoginSelectItem> _defaultItems;
    /// <summary>
    /// Valid only after Init has stored the item data.
    /// </summary>
    public ItemType BodyPosition => _itemData.itemType;

    void Start()
    {
        btnChangePart.onClick.AddListener(OnClickChangePart);
    }

    public void Init(PartChange shopPartChange, int index, ItemInfo shopItemInfo, System.Collections.Generic.List<LoginSelectItem> defaultItems)
    {        
        // Uses the same offset of 2 as LoginSelectCharacter to pick the sprite group; the item's
        // own index picks the sprite inside that group.
        var itemTypeIndex = (int)shopItemInfo.itemType - 2;
        imgItem.sprite = imgItems.ImgShopItems[itemTypeIndex].img[shopItemInfo.index];
        _partChange = shopPartChange;
        _index = index;
        _itemData = shopItemInfo;
        _defaultItems = defaultItems;
    }

    public void ShowSelected()
    {
        objSelected.SetActive(true);
    }

    /// <summary>
    /// Narrows the sibling list to slots of the same body part; for any other position the whole
    /// list is processed. It hides every candidate's highlight, including this slot's, but keeps
    /// Selected on slots with this item's id so the toggle below still sees this slot's previous
    /// state.
    /// </summary>
    void HideSelected(BodyPositionEnum posBody, LoginSelectItem thisItem)
    {
        var defaultItems = _defaultItems;
        switch (posBody)
        {
            case BodyPositionEnum.HEAD:
                defaultItems = _defaultItems.FindAll(x => x._itemData.itemType == ItemType.HEAD);
                break;
            case BodyPositionEnum.UPPER_BODY:
                defaultItems = _defaultItems.FindAll(x => x._itemData.itemType == ItemType.UPPER_BODY);
                break;
            case BodyPositionEnum.LOWER_BODY:
                defaultItems = _defaultItems.FindAll(x => x._itemData.itemType == ItemType.LOWER_BODY);
                break;
            case BodyPositionEnum.FOOT:
                defaultItems = _defaultItems.FindAll(x => x._itemData.itemType == ItemType.FOOT);
                break;
        }

        foreach (var item in defaultItems)
        {
            item.HideSelected();
            if(item._itemData.itemId.Equals(thisItem._itemData.itemId) == false)
                item.Selected = false;
        }
    }

    public void SelectItem()
    {
        OnClickChangePart();
    }

    public void HideSelected()
    {
        objSelected.SetActive(false);
    }

    void OnClickChangePart()
    {
        // Ignores the call when Enter was pressed this frame, so the Enter key that
        // LoginSelectCharacter.Update uses to submit does not also toggle a slot.
        if (
            Input.GetKeyDown(KeyCode.Return) ||
            Input.GetKeyDown(KeyCode.KeypadEnter)
            )
        {
            return;
        }

        var bodyPos = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(_itemData.itemType);

        // The preview and SkinManager entry are applied before the toggle; the deselect branch
        // below then undoes them with ResetPart and RemoveSkin.
        _partChange.LoadPart(_index, bodyPos, _itemData.itemId);
        Singleton<SkinManager>.Instance.SetPartSkin(bodyPos, _itemData.itemId);

        HideSelected(bodyPos, this);

        // A slot that was already selected is deselected, so a second click removes that body
        // part.
        if (Selected)
        {
            Selected = false;
            _partChange.ResetPart();
            _partChange.RemoveSkin(bodyPos);
            HideSelected();
        }
        else
        {
            Selected = true;
            ShowSelected();
        }

        Login.Instance.CheckActiveButtonSelectMap();
    }
}
