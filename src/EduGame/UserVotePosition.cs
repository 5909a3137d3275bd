/*
 * Holds a spot number set in the inspector, zero by default.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EduGame
{
    public class UserVotePosition : MonoBehaviour
    {
      
        public int SpotNumber = 0;
    }
}
