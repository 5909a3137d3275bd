using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Sprites of the items, one group per item type (the index is the item type), and the display
    /// names of the categories and item types.
    /// </summary>
    public class ListImage : MonoBehaviour
    {
        public List<SpriteGroup> ImgShopItems = new List<SpriteGroup>();
        public List<string> NameCategoryType = new List<string>();
        public List<string> NameItemType = new List<string>();
    }

    /// <summary>
    /// One list of sprites, indexed by the item's index (or the frame number).
    /// </summary>
    [Serializable]
    public class SpriteGroup
    {
        public List<Sprite> img = new List<Sprite>();
    }
}
