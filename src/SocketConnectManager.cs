/*
 * Shows a lazily created connection-status overlay that displays either a text message or a
 * reconnecting animation, not both.
 */
using TMPro;
using UnityEngine;

public class SocketConnectManager : Singleton<SocketConnectManager>
{
    private GameObject _tmp;
    private GameObject _reconnet;
    private TextMeshProUGUI _txtStatus;

    /// <summary>
    /// The first access creates the prefab and caches its status text (child 0) and animated
    /// reconnect object (child 1); both methods read this property first, so those fields are
    /// filled before use.
    /// </summary>
    private GameObject _status
    {
        get
        {
            if (_tmp == null)
            {
                _tmp = Instantiate(Resources.Load<GameObject>("ShowDisconnect"), transform);
                _txtStatus = _tmp.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                _reconnet = _tmp.transform.GetChild(1).GetComponent<Animator>().gameObject;
            }

            return _tmp;
        }
    }

    public const string CONNECT = "Connected";
    public const string DISCONNECT = "Disconnected";

    public void SetStatus(string text)
    {
        _status.SetActive(true);
        _reconnet.SetActive(false);
        _txtStatus.gameObject.SetActive(true);
        _txtStatus.text = text;
    }

    public void Connecting()
    {
        _status.SetActive(true);
        _txtStatus.gameObject.SetActive(false);
        _reconnet.SetActive(true);
    }
}
