/*
 * Caches the Toggle on this GameObject during Awake; BG_SoundStatus stays null if no Toggle is
 * attached.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class GameControl : MonoBehaviour
{

    private readonly string SoundKey = "TypingGameSound";

    [Header("TypingGame_Multiplayer")]
    private Toggle BG_SoundStatus;

    public GameObject CheckMarkBGSound;
    private void Awake()
    {
        BG_SoundStatus = GetComponent<Toggle>();
    }


}
