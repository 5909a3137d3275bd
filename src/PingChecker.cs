using System;
using System.Threading;
using Brirovel.ClientSocket;
using UnityEngine;

/// <summary>
/// Keeps the legacy user socket alive: while pinging, sends PING every few seconds and shows the
/// lost-connection popup when nothing has come back (NotifyConnected) for too long.
/// </summary>
public class PingChecker : Singleton<PingChecker>
{
    [SerializeField] private float pingInterval = 5f;
    [SerializeField] private float timeOut = 20f;

    private bool _isStopPing = true;
    private long _lastConnectedTicks;
    private DateTime _nextPing;

    public bool IsStopPing
    {
        get { return _isStopPing; }
        set
        {
            if (_isStopPing && !value)
            {
                NotifyConnected();
                _nextPing = DateTime.UtcNow;
            }
            _isStopPing = value;
        }
    }

    // Called from the socket's receive thread.
    public void NotifyConnected()
    {
        Interlocked.Exchange(ref _lastConnectedTicks, DateTime.UtcNow.Ticks);
    }

    public void StopPing()
    {
        _isStopPing = true;
    }

    private void Update()
    {
        if (_isStopPing) return;

        var now = DateTime.UtcNow;
        if ((now - new DateTime(Interlocked.Read(ref _lastConnectedTicks), DateTimeKind.Utc)).TotalSeconds > timeOut)
        {
            // The popup also stops the pinging.
            UnityMainThread.Instance.ShowErrorPopup("Mất kết nối tới máy chủ USERSOCKET");
            return;
        }

        if (now >= _nextPing)
        {
            _nextPing = now.AddSeconds(pingInterval);
            UserSocketClient.SendPing();
        }
    }
}
