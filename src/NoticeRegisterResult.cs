/*
 * Shows a timed banner for registration results and marks single input fields as in error. Show
 * switches the banner, and for a given field its background, to the error sprite, then hides the
 * banner after three seconds. ResetToNormal and ResetAll restore field backgrounds and hide the
 * banner at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoticeRegisterResult : MonoBehaviour
{    [SerializeField] private List<Sprite> bgIpfErrors;
    [SerializeField] private List<Sprite> bgIpfNormals;

    [SerializeField] private List<Image> bgIpfs;
    [SerializeField] private Image bg;
    [SerializeField] private Sprite bgError;
    [SerializeField] private Sprite bgSuccess;
    [SerializeField] private Text txtMessage;

    /// <summary>
    /// Holds the running hide countdown so a new message can stop it.
    /// </summary>
    private IEnumerator _coroutine;

    public void Show(string message, bool isError = true, RegisterType type = RegisterType.NONE)
    {
        bg.sprite = isError ? bgError : bgSuccess;
        if (isError && type != RegisterType.NONE)
        {
            // The enum's int value indexes bgIpfs, bgIpfErrors and bgIpfNormals, so all three
            // lists must follow the enum order.
            int index = (int)type;
            bgIpfs[index].sprite = bgIpfErrors[index];
        }
        txtMessage.text = message;
        // Stops the previous countdown so an earlier message's timer cannot hide this one early.
        StopCountDown();
        bg.gameObject.SetActive(true);
        _coroutine = Hide();
        StartCoroutine(_coroutine);
    }

    void StopCountDown()
    {
        if (_coroutine != null)
            StopCoroutine(_coroutine);
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(3);
        bg.gameObject.SetActive(false);
    }

    public void ResetToNormal(RegisterType type)
    {
        int index = (int)type;
        // Restores the field background and hides the banner immediately, whether or not that
        // field was marked.
        bgIpfs[index].sprite = bgIpfNormals[index];
        bg.gameObject.SetActive(false);
        StopCountDown();
    }

    public void ResetAll()
    {
        ResetToNormal(RegisterType.USER_NAME);
        ResetToNormal(RegisterType.PASSWORD);
        ResetToNormal(RegisterType.CONFIRM_PASSWORD);
    }
}
