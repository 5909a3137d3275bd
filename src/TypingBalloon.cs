/*
 * Controls a balloon display. Init hides every BalloonHolder and shows the one whose index equals
 * the requested count. GetTransShoot picks a holder by player count and caches it, and
 * HideNumberBalloon hides a sub-balloon of that cached holder, so it must follow a GetTransShoot
 * call. SetText updates the board text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TypingBalloon : MonoBehaviour
{
    [SerializeField] private Image balloonAvatar;
    [SerializeField] private Image imgRope;
    [SerializeField] private Image imgBoard;
    [SerializeField] private TextMeshProUGUI txtContent;
    [SerializeField] private List<Sprite> sprAvatars;

    [Header("Multi Balloon")]
    [SerializeField] private List<BalloonHolder> listBalloonHolder;

    private int _numberBalloon;
    private BalloonHolder _balloonHolder;

    private void Start()
    {
        LoadRandomAvatar();
        Debug.Log(imgBoard.transform.localPosition);
    }

    private void LoadRandomAvatar()
    {
        if (balloonAvatar == null)
        {
            return;
        }

        // Random.Range with int bounds excludes the upper bound, so any sprite in the list can be
        // chosen; an empty list would throw.
        balloonAvatar.sprite = sprAvatars[Random.Range(0, sprAvatars.Count)];
    }

    public void Init(int number)
    {
        this._numberBalloon = number;
        HideAllBalloon();

        ShowNumberBalloon();
    }

    /// <summary>
    /// Get Trans Show Animation
    /// </summary>
    public Transform GetTransShoot(int indexBalloon, int numberPlayer)
    {
        // The cached holder is the one HideNumberBalloon later acts on.
        this._balloonHolder = listBalloonHolder[numberPlayer];
        return this._balloonHolder.GetSubBalloon(indexBalloon).ShootPos;
    }

    /// <summary>
    /// Show Number Balloon
    /// </summary>
    private void ShowNumberBalloon()
    {
        // An out-of-range count is logged and leaves every holder hidden, since Init has already
        // hidden them all.
        if (this._numberBalloon < 0 || this._numberBalloon >= listBalloonHolder.Count)
        {
            Debug.LogError("Bug out of range: " + this._numberBalloon + ";" + listBalloonHolder.Count);
            return;
        }
        listBalloonHolder[this._numberBalloon].gameObject.SetActive(true);
    }

    public void HideNumberBalloon(int indexBalloon)
    {
        this._balloonHolder.GetSubBalloon(indexBalloon).gameObject.SetActive(false);
    }

    /// <summary>
    /// Hide All Balloon
    /// </summary>
    private void HideAllBalloon()
    {
        foreach (var balloon in listBalloonHolder)
        {
            balloon.gameObject.SetActive(false);
        }
    }

    public void SetText(string balloonText)
    {
        this.txtContent.text = balloonText;
        // Forces a canvas layout update so the new text is laid out within the same frame.
        Canvas.ForceUpdateCanvases();
    }

    private void CheckAndroid()
    {
        this.imgRope.gameObject.SetActive(false);
        this.balloonAvatar.gameObject.SetActive(false);

        // Only the vertical position changes; x and z are kept.
        imgBoard.transform.localPosition = new Vector3(imgBoard.transform.localPosition.x, 100, imgBoard.transform.localPosition.z);
    }
}
