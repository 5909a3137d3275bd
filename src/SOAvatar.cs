using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wing and banner of the avatar by level: each entry applies from its level up to the next one.
/// </summary>
[CreateAssetMenu(fileName = "SOAvatar", menuName = "ScriptableObjects/SOAvatar")]
public class SOAvatar : ScriptableObject
{
    [Serializable]
    public class AvatarLevel
    {
        public int level;
        public Sprite Wing;
        public Sprite Banner;
    }

    public List<AvatarLevel> levels = new List<AvatarLevel>();

    /// <summary>
    /// The entry with the highest starting level not above the given level, or null when there is
    /// none.
    /// </summary>
    public AvatarLevel Get(int level)
    {
        AvatarLevel found = null;
        foreach (var item in levels)
        {
            if (item.level <= level && (found == null || item.level > found.level))
            {
                found = item;
            }
        }
        return found;
    }
}
