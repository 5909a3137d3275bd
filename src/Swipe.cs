/*
 * Snaps a paged view to fixed stops by driving a Scrollbar value from 0 to 1. Init spreads
 * childCount evenly spaced stops over that range. Update then picks a target page from mouse
 * swipes over 200 pixels or from wheel scrolling, and eases the scrollbar toward that stop. While
 * auto mode is on, the page is read back from the scrollbar and reported through the callback.
 * Swipes, wheel input and MoveToIndexPage pause auto mode for half a second through a coroutine.
 * Init must run before Update does anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Swipe : MonoBehaviour
{
    public Scrollbar scrollbar;
    private float scroll_pos = 0;
    private float[] pos;
    private float distance;
    private int targetIndexPage;
    private Action<int> onChangeTargetWhenScroll;
    private Vector3 mouseDownPosition;
    private bool isScrolling;
    
    public void Init(int childCount, Action<int> onChangeTargetIndex)
    {
        pos = new float[childCount];
        // Example: childCount 5 gives distance 0.25 and stops 0, 0.25, 0.5, 0.75 and 1.
        distance = 1f / (pos.Length - 1);
        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = distance * i;
        }
        onChangeTargetWhenScroll = onChangeTargetIndex;
        scrollbar.value = 0;
        targetIndexPage = 0;
    }

    void Update()
    {
        if (pos == null)
        {
            return;
        }

        if (isAuto)
        {
            GetTargetIndex();            
        }

        if (Input.GetMouseButtonDown(0))
        {
            mouseDownPosition = Input.mousePosition;
            isAuto = false;            
        }

        if (Input.GetMouseButtonUp(0))
        {
            var vector = Input.mousePosition - mouseDownPosition;
            // A right drag goes to the previous page and a left drag to the next; SetTargetIndex
            // drops out-of-range indices, so the ends do not wrap.
            if (vector.x > 200)
            {
                StopIsAuto();
                SetTargetIndex(targetIndexPage - 1);
            }

            if (vector.x < -200)
            {
                StopIsAuto();
                SetTargetIndex(targetIndexPage + 1);
            }
        }

        // While the button is held, no snapping happens, so it does not fight the drag.
        if (Input.GetMouseButton(0))
        {
            return;
        }

        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            isScrolling = true;
            StopIsAuto();            
            return;
        }

        // Once the wheel stops, the page changes only if the bar drifted over a tenth of a page.
        // With distance 0.25, leaving 0.5 past 0.525 targets the next page.
        if (isScrolling)
        {
            isScrolling = false;
            var index = targetIndexPage;
            if (scrollbar.value - pos[index] < -0.1f * distance)
            {
                SetTargetIndex(index - 1);
            }

            if (scrollbar.value - pos[index] > 0.1f * distance)
            {
                SetTargetIndex(index + 1);
            }
        }


        if (pos == null)
        {
            return;
        }
        
        // Each frame closes about 5 × deltaTime of the remaining gap, and stops within 0.001 of
        // the stop.
        if (Mathf.Abs(scrollbar.value - pos[targetIndexPage]) > 0.001f)
        {
            scrollbar.value = Mathf.Lerp(scrollbar.value,pos[targetIndexPage], 5 * Time.deltaTime);
        }
    }

    private void SetTargetIndex(int index)
    {
        if (index < 0 || index >= pos.Length)
        {
            return;
        }
        targetIndexPage = index;
    }

    private void GetTargetIndex()
    {
        if (pos == null)
        {
            return;
        }
        scroll_pos = scrollbar.value;
        for (int i = 0; i < pos.Length; i++)
        {
            // Each stop owns a half-page window on either side; a value exactly on a boundary
            // matches no page and leaves the target as it was.
            if (scroll_pos < pos[i] + (distance / 2) && scroll_pos > pos[i] - (distance / 2))
            {
                targetIndexPage = i;
                onChangeTargetWhenScroll?.Invoke(i);
            }
        }
    }


    public void MoveToIndexPage(int index)
    {
        StopIsAuto();
        if (index < 0 || index >= pos.Length)
        {
            return;
        }
        SetTargetIndex(index);
    }

    private bool isAuto = true;

    private void StopIsAuto()
    {
        // Cancelling the pending timer makes the latest input restart the full half-second pause.
        StopAllCoroutines();
        StartCoroutine(SetIsAuto(0.5f));
    }

    IEnumerator SetIsAuto(float time)
    {
        isAuto = false;
        yield return new WaitForSeconds(time);
        isAuto = true;
    }
}
