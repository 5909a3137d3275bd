/*
 * Shows one NPC row. InitInfo copies the asset's id, name and position and wires the click
 * handler, and ResetItem applies the selected or plain look.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NpcInMapUI : MonoBehaviour
{
    [SerializeField] private Button btnItem;
    [SerializeField] private TextMeshProUGUI txtNameNpc;
    [SerializeField]
    private Image imgAvatar;
    [SerializeField]
    private Image imgBG;
    [SerializeField]
    private Image imgTitle;

    public string IdNpc;
    public Vector3 _posInMap;

    public void InitInfo(NpcInmapInfo npcInfo,Action actionItem)
    {
        IdNpc = npcInfo.IdNpc;
        txtNameNpc.text = npcInfo.nameNpc;
        _posInMap = npcInfo.posInMap;
        SetActionButton(actionItem);
    }
    public void SetActionButton(Action actionItem)
    {
        // Removing earlier listeners first means a repeated call replaces the handler instead of
        // stacking it; a null action is skipped at click time.
        btnItem.onClick.RemoveAllListeners();
        btnItem.onClick.AddListener(()=>
        {
            actionItem?.Invoke();
        });
       
    }
    public void ResetItem(bool isSlecled,Sprite _spriteBg,Sprite _spriteTitle)
    {
        imgBG.sprite = _spriteBg;
        imgTitle.sprite = _spriteTitle;
        // Resizes both images to the pixel size of their new sprites.
        imgBG.SetNativeSize();
        imgTitle.SetNativeSize();
        if (!isSlecled)
        {
            txtNameNpc.fontStyle = FontStyles.Normal;
        }
        else
        {
            txtNameNpc.fontStyle = FontStyles.Bold;
        }
    }
}
