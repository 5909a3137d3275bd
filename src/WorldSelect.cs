/*
 * Long-press selection for one object, coordinated through EventManager's ObjectSelected and
 * ObjectDeselected topics. Every enabled instance subscribes, so each broadcast reaches all of
 * them. Deselect resets each instance's _isCalled and runs its OnDeselectAction. Select runs each
 * OnSelectAction with the chosen GameObject. Update times each press with real time, and a press
 * of at least 1 second that ends on this object's collider broadcasts deselect, then select.
 */
using System;
using EduGame;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldSelect : MonoBehaviour
{
    public Action<System.Object> OnSelectAction
    {
        get;
        set;
    }

    public Action<System.Object> OnDeselectAction
    {
        get;
        set;
    }

    private RaycastHit _hit;
    private float _timePress;
    private float _timeStartPress;
    private float _timeEndPress;
    private bool _isCalled;
    private void OnEnable()
    {
        Singleton<EventManager>.Instance.AddEvent(EventName.ObjectSelected, OnSelected);
        Singleton<EventManager>.Instance.AddEvent(EventName.ObjectDeselected, OnDeselected);
    }

    private void OnDeselected(object data)
    {
        (OnDeselectAction)?.Invoke(data);
        ResetParams();
    }

    private void OnSelected(object data)
    {
        (OnSelectAction)?.Invoke(data);
    }
    private void OnDisable()
    {
        if (Singleton<EventManager>.Instance)
        {
            Singleton<EventManager>.Instance.RemoveEvent(EventName.ObjectSelected, OnSelected);
            Singleton<EventManager>.Instance.RemoveEvent(EventName.ObjectDeselected, OnDeselected);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // _timePress is the elapsed real time in seconds between press and release.
            _timeStartPress = Time.realtimeSinceStartup;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _timeEndPress = Time.realtimeSinceStartup;
            // A press at 10.2 released at 11.5 gives 1.3, which is enough; a release at 10.9 gives
            // 0.7, which is not.
            _timePress = _timeEndPress - _timeStartPress;
        }
        // _timePress keeps its value until it is used here, so a long press released over UI is
        // acted on in the first later frame with the pointer off UI, at that frame's mouse
        // position.
        if (!_isCalled && !EventSystem.current.IsPointerOverGameObject() && _timePress >= 1)
        {
            _timePress = 0;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit))
            {
                if (_hit.collider.gameObject == gameObject)
                {
                    // Deselect goes first so every instance, this one included, is reset before
                    // _isCalled is set below.
                    Singleton<EventManager>.Instance.Notify(EventName.ObjectDeselected, gameObject);
                    Singleton<EventManager>.Instance.Notify(EventName.ObjectSelected, gameObject);
                    _isCalled = true;
                }
            }
        }
        else if (Input.GetMouseButtonDown(0) && _isCalled && !EventSystem.current.IsPointerOverGameObject())
        {
            // While this object is selected, any new press off UI broadcasts a deselect, which
            // clears the selection everywhere.
            Singleton<EventManager>.Instance.Notify(EventName.ObjectDeselected, gameObject);
        }
    }

    private void ResetParams()
    {
        _isCalled = false;
    }
}
