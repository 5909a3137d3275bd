/*
 * Spins this object about its vertical axis while the left mouse button is dragged. A drag starts
 * only if the press lands on this object's own collider through the shop camera and no numbered
 * pop-up is open. Update starts, steers and ends the drag, OnEnable resets the facing, and
 * OnDisable cancels any drag.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [SerializeField] private Camera camShop;
    private float _sensitivity;
    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;
    private bool _isCharacter;
    RaycastHit _hit;

    void OnEnable()
    {
        transform.eulerAngles = new Vector3(0.0f, 180f, 0.0f);
    }
    
    private void Start()
    {
        _sensitivity = 0.4f;
        _rotation = Vector3.zero;
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsCharacter())
        {
            _isRotating = true;
            _mouseReference = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _isRotating = false;
        }
        // Each frame, yaw is the horizontal mouse travel times sensitivity, negated, so 10 pixels
        // right at 0.4 gives -4 degrees on y. The reference then moves to the current position so
        // the same travel is not counted twice.
        if (_isRotating)
        {
            // offset
            _mouseOffset = (Input.mousePosition - _mouseReference);

            // apply rotation
            _rotation.y = -(_mouseOffset.x) * _sensitivity;

            // rotate
            transform.eulerAngles = transform.eulerAngles + _rotation;

            // store mouse
            _mouseReference = Input.mousePosition;
        }
    }
    public bool IsCharacter()
    {
        // An open pop-up blocks a rotation from starting.
        if(UIProfile.Instance != null && UIProfile.Instance.numberPopUpActive > 0)
        {
            return false;
        }
        if(Physics.Raycast(camShop.ScreenPointToRay(Input.mousePosition), out _hit))
        {
            if(_hit.collider.gameObject == this.gameObject)
                return true;
            else
                return false;
        }
        return false;
    }
    private void OnDisable()
    {
        _isRotating = false;
    }
}
