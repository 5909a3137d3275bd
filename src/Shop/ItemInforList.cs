/*
 * Inspector-filled lists of shop characters and balloons; both types only inherit MonitorData, a
 * 2D avatar sprite plus a 3D item object.
 */
using System.Collections.Generic;
using UnityEngine;
   namespace Shop
{
    [System.Serializable]
    public class MonitorData
    {
        public Sprite avatar;
        public GameObject item3d;
    }
    [System.Serializable]
    public class Character : MonitorData
    {
    }
    [System.Serializable]
    public class Ballon : MonitorData
    {
    }
    public class ItemInforList : MonoBehaviour
    {
        public List<Character> characters = new List<Character>();
        public List<Ballon> ballons = new List<Ballon>();
    }
}
