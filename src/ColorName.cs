/*
 * Editor-created asset that holds a plain list of colors.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorName_", menuName = "Color/Name", order = 2)]
public class ColorName : ScriptableObject
{
    public List<Color> colors;
}
