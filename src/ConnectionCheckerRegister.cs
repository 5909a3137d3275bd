/*
 * Starts the ConnectionChecker coroutine on this component at Start; later checks run on the
 * checker itself.
 */
using EduGame;
using UnityEngine;

public class ConnectionCheckerRegister: MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
    }
}
