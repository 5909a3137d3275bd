using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Avatar frame sprites: group 0 holds the wings and group 1 the banners, one per frame.
    /// </summary>
    public class ListImgFrame : MonoBehaviour
    {
        public List<SpriteGroup> ImgFrames = new List<SpriteGroup>();
    }
}
