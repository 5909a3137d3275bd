/*
 * Switches the room-creation screen between its normal and ticket panels. Show reads the mode
 * stored in the shared RoomData singleton: TICKET opens the ticket panel and any other mode opens
 * the normal one. Each Show method resets the chosen panel's data, activates this object and hides
 * the other panel, so only one panel is visible.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;
using PlayFab.CloudScriptModels;
using Duck.Http;
using Duck.Http.Service;
using Newtonsoft.Json;
using Random = System.Random;

public class RoomCreate : MonoBehaviour
{
    [SerializeField] private RoomCreateNormal createNormal;
    [SerializeField] private RoomCreateTicket createTicket;
    public RoomCreateNormal CreateNormal => createNormal;
    public RoomCreateTicket CreateTicket => createTicket;

    public void ShowCreateNormal()
    {
        // The data is reset before activation, so the panel opens with empty inputs.
        createNormal.ResetData();
        gameObject.SetActive(true);
        createNormal.gameObject.SetActive(true);
        createTicket.gameObject.SetActive(false);
    }

    public void ShowCreateTicket()
    {
        createTicket.ResetData();
        gameObject.SetActive(true);
        createNormal.gameObject.SetActive(false);
        createTicket.gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        CustomLogger.LogErrorOfOther("RoomMode 3 "+Singleton<RoomData>.Instance.Mode.ToString());
        if (Singleton<RoomData>.Instance.Mode.Equals(RoomMode.TICKET))
        {
            ShowCreateTicket();
        }
        else
        {
            ShowCreateNormal();
        }
    }
}
