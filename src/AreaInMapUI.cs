/*
 * One row in the area list: InitInfo fills in its name and stored position and wires its button to
 * a supplied callback, and ResetItem switches it between the selected and unselected look.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AreaInMapUI : MonoBehaviour
{
    [SerializeField] private Button btnItem;
    [SerializeField] private TextMeshProUGUI txtNameArea;
    [SerializeField] private Image imgAvatar;
    [SerializeField] private Image imgBG;
    [SerializeField] private Image imgTitle;
    public Vector3 _posInMap;

    public void InitInfo(AreaInMapInfo areaInfo, Action actionItem)
    {
        txtNameArea.text = areaInfo.nameArea;
        _posInMap = areaInfo.posInMap;
        SetActionButton(actionItem);
    }

    public void SetActionButton(Action actionItem)
    {
        // Earlier listeners are cleared, so calling InitInfo again replaces the callback instead
        // of adding a second one.
        btnItem.onClick.RemoveAllListeners();
        btnItem.onClick.AddListener(() => { actionItem?.Invoke(); });
    }

    public void ResetItem(bool isSlecled, Sprite _spriteBg, Sprite _spriteTitle)
    {
        imgBG.sprite = _spriteBg;
        imgTitle.sprite = _spriteTitle;
        // Each image is resized to the native size of the sprite just assigned.
        imgBG.SetNativeSize();
        imgTitle.SetNativeSize();
        if (!isSlecled)
        {
            txtNameArea.fontStyle = FontStyles.Normal;
            return;
        }

        txtNameArea.fontStyle = FontStyles.Bold;
    }
}
