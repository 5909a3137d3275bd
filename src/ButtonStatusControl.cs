/*
 * Puts every listed button in its default look and skips null entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonStatusControl : MonoBehaviour
{
    public List<ButtonStatus> btns = new List<ButtonStatus>();
    public void SetOffAll()
    {
        foreach (ButtonStatus item in btns)
        {
            item?.SetOff();
        }
    }
}
