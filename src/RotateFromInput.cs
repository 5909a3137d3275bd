/*
 * Spins a model while the left mouse button is held, by the horizontal mouse movement since the
 * last frame, and refreshes the ring's button states after each step.
 */
using System;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RotateFromInput : MonoBehaviour
{
    [SerializeField] Transform model;
    [SerializeField] float speed;
    [SerializeField] private Vector3 scroll;
    [SerializeField] SpawnCircle spawnCircle;

    private void Update()
    {
        

        if (Input.GetMouseButtonDown(0))
        {
            isDowning = true;
            lastPosMouse = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDowning = false;
        }

        if(isDowning)
        {
            // Moving left gives a positive delta. For example, with scroll (0,1,0), speed 0.5 and
            // a 10 pixel move to the left, 5 degrees are added about y.
            float delta = lastPosMouse.x - Input.mousePosition.x;

            lastPosMouse = Input.mousePosition;

            model.localEulerAngles += delta * scroll * speed;

            spawnCircle.UpdateItems();
            
        }


    }
    private bool isDowning;
    private Vector2 lastPosMouse;
}
