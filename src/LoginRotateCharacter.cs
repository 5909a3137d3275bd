/*
 * Lets the player spin a character model by dragging: a left click whose raycast hits this object
 * starts rotation, horizontal mouse movement turns it about Y, and releasing the button or
 * disabling the object stops it.
 */
using UnityEngine;

public class LoginRotateCharacter : MonoBehaviour
{
    private float _sensitivity;
    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;
    private RaycastHit _hit;

    private void OnEnable()
    {
        // Each time it is enabled, the model faces 180° on Y again.
        transform.eulerAngles = new Vector3(0, 180f, 0);
    }

    void Start()
    {
        _sensitivity = .4f;
        _rotation = Vector3.zero;
    }

    void Update()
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
        if (_isRotating)
        {
            _mouseOffset = Input.mousePosition - _mouseReference;

            // Moving the mouse 10 px right turns it -4° this frame; resetting the reference means
            // each frame uses only the movement since the last one.
            _rotation.y = -(_mouseOffset.x) * _sensitivity;

            transform.eulerAngles = transform.eulerAngles + _rotation;

            _mouseReference = Input.mousePosition;
        }
    }

    /// <summary>
    /// Kiểm tra có chọn được character hay không
    /// </summary>
    /// <returns></returns>
    public bool IsCharacter()
    {
        // Needs a camera tagged MainCamera; true only when the nearest hit collider belongs to
        // this object.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit))
        {
             if ( _hit.collider.gameObject == this.gameObject)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    private void OnDisable()
    {
        _isRotating = false;
    }
}
