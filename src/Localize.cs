/*
 * Holds one serializable localized entry: a key with its en and vn text.
 */
using System;
using UnityEngine;

[Serializable]
public class Localize 
{
    public String key;
    public String en;
    public String vn;

    public Localize() { }
}
