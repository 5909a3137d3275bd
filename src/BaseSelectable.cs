/*
 * Click selection for world objects that carry a WorldPlayer. Each instance polls the left mouse
 * button in Update and ignores clicks that land on UI. On press it raycasts from the main camera
 * and calls OnSelectDown when its own collider is hit on another player. On release it calls
 * OnSelectUp and clears ProfileManager's shared LstIdOtherInfo list. Every instance does this, so
 * OnSelectUp runs on all of them, not only the pressed one. Subclasses override the two virtual
 * hooks.
 */
using System.Collections.Generic;
using EduGame;
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseSelectable : MonoBehaviour
{
    protected void Update()
    {
        if (Config.Instance.IsUseKeyCode)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (IsClickUi())
            {
                // Returning here ends the whole Update, so a release in the same frame is not
                // handled.
                return;
            }
            // RaycastAll returns every collider within 1000 units along the ray, so this object is
            // found even behind others.
            var hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1000);
            foreach (var hit in hits)
            {
                var player = hit.transform.GetComponent<WorldPlayer>();
                if (player && hit.collider.gameObject == this.gameObject)
                {
                    // Selection is refused for the local player (compared by name), once the list
                    // holds 3 ids, or when this UserId is already in it.
                    if (player.PlayerName != Config.Instance.MyPlayer.PlayerName && ProfileManager.Instance.LstIdOtherInfo.Count < 3
                        && !IsOtherPlayer(player.UserId, ProfileManager.Instance.LstIdOtherInfo))
                    {
                        Debug.Log("down_1");
                        OnSelectDown();
                        Debug.Log("down_2");
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (IsClickUi())
            {
                return;
            }
            OnSelectUp();
            ProfileManager.Instance.LstIdOtherInfo.Clear();
        }
    }

    /// <summary>
    /// Not named OnMouseDown/OnMouseUp: Unity sends those messages to objects with colliders, which
    /// would run them a second time, past Update's checks.
    /// </summary>
    public virtual void OnSelectUp()
    {
        Debug.Log("upbase");
    }

    public virtual void OnSelectDown()
    {
        Debug.Log("downbase");
    }

    /// <summary>
    /// Linear scan with string equality: it returns false for an empty list and throws if idOther
    /// is null.
    /// </summary>
    private bool IsOtherPlayer(string idOther, List<string> lstIdOther)
    {
        bool check = false;
        for (int i = 0; i < lstIdOther.Count; i++)
        {
            if (idOther.Equals(lstIdOther[i]))
            {
                check = true;
                break;
            }
        }
        return check;
    }

    /// <summary>
    /// Needs EventSystem.current; returns true when any UI raycast result at the mouse position
    /// lies on layer 5.
    /// </summary>
    private bool IsClickUi()
    {
        bool result = false;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> raysastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raysastResults);
        for (int i = 0; i < raysastResults.Count; i++)
        {
            if (raysastResults[i].gameObject.layer == 5)
            {
                result = true;
                break;
            }
        }
        return result;
    }
}
