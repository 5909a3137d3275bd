using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace EduGame
{
    /// <summary>
    /// Static Instance is set in Awake; the last one to wake up wins.
    /// </summary>
    public class LeaderboardLevel : MonoBehaviour
    {

        public static LeaderboardLevel Instance;
        public string Level;
        public TMP_Text CurrentLevel_txt;
        // Start is called before the first frame update
        void Awake()
        {
            Instance = this;
        }


      
    }


}
