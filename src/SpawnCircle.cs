/*
 * Lays out ButtonRanking3D elements evenly on a horizontal circle and keeps their states
 * refreshed. SetData places element i at angle i × 360 / count in the x-z plane. LateUpdate calls
 * UpdateItems on the first 21 frames, and RotateFromInput calls it after each rotation step. Each
 * call lets every button re-evaluate its clickability and shade from its world position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnCircle : MonoBehaviour
{

    [SerializeField] Camera _camera;
    [SerializeField] Transform circleCenterPos;
    [SerializeField] List<ButtonRanking3D> elements;
        [SerializeField] float radius;

    float _angle => 360f / elements.Count;
    public void SetData()
    {
        for (int i = 0; i < elements.Count; i++)
        {
            ButtonRanking3D k = elements[i];
            float angleValue = i * _angle;
            float x = 0, y = 0;

            // Together the branches give x = radius·sin(a) and z = -radius·cos(a); for example, 4
            // elements at 0, 90, 180 and 270 degrees land at (0,-r), (r,0), (0,r) and (-r,0).
            if (angleValue == 0)
            {
                y = -radius;
                x = 0;
            }
            else if (angleValue < 90f)
            {
                y = -1 * radius * (float)Math.Cos(Mathf.Deg2Rad * angleValue);
                x = radius * (float)Math.Sin(Mathf.Deg2Rad * angleValue);
            }
            else if (angleValue == 90)
            {
                y = 0;
                x = radius;
            }
            else if (angleValue > 90 && angleValue < 180)
            {
                float angleChild = angleValue - 90;
                y = radius * (float)Math.Sin(Mathf.Deg2Rad * angleChild);
                x = radius * (float)Math.Cos(Mathf.Deg2Rad * angleChild);
            }
            else if (angleValue == 180)
            {
                y = radius;
                x = 0;
            }
            else if (angleValue > 180 && angleValue < 270)
            {
                float angleChild = angleValue - 180;
                y = radius * (float)Math.Cos(Mathf.Deg2Rad * angleChild);
                x = -1 * radius * (float)Math.Sin(Mathf.Deg2Rad * angleChild);
            }
            else if (angleValue == 270)
            {
                y = 0;
                x = -radius;
            }
            else if (angleValue > 270 && angleValue < 360)
            {
                float angleChild = angleValue - 270;
                y = -1 * radius * (float)Math.Sin(Mathf.Deg2Rad * angleChild);
                x = -1 * radius * (float)Math.Cos(Mathf.Deg2Rad * angleChild);
            }
            // The position is local to the parent, and y stays 0.
            k.transform.localPosition = new Vector3(x, 0, y);
        }
    }

    float time;
    private void LateUpdate()
    {
        // time counts frames, not seconds: frames 0 through 20 each run UpdateItems.
        if (time > 20) return;
        time++;
        UpdateItems();
    }

    public void UpdateItems()
    {
        foreach (var item in elements)
        {
            item.UpdateState();
        }
    }

}
