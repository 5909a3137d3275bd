/*
 * Runs a check loop: every waitTime seconds it calls CheckState. When the stored status has
 * changed since the last pass, it calls ShowEffect for LOW or HideEffect for HIGH.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ping : MonoBehaviour
{

    [SerializeField]
    private int pingThreshold;
    private const int waitTime = 2;
    private int ping;

    private AccessSpeed InternetStt = AccessSpeed.UNKNOW;
    private AccessSpeed InternetLastStt = AccessSpeed.UNKNOW;
    private bool isProcess;

    // Update is called once per frame
    void Update()
    {
        // isProcess stays true until the coroutine finishes, so only one wait runs at a time and
        // checks are spaced about waitTime seconds apart.
        if (!isProcess)
        {
            isProcess = true;
            StartCoroutine(UpdateState());
        }
    }

    IEnumerator UpdateState()
    {
        yield return new WaitForSeconds(waitTime);
        CheckState();
        if (InternetStt != InternetLastStt)
        {
            switch (InternetStt)
            {
                case AccessSpeed.LOW:
                    ShowEffect();
                    break;
                case AccessSpeed.HIGH:
                    HideEffect();
                    break;
            }
            // Updated only when the status changes, so each transition triggers its effect once
            // rather than on every pass.
            InternetLastStt = InternetStt;
        }
        isProcess = false;
    }

    void CheckState()
    {

    }

    private void ShowEffect()
    {

    }

    private void HideEffect()
    {

    }
}
