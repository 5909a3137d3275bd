using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VivoxUnity;

namespace EduGame
{
    /// <summary>
    /// Empty placeholder component.
    /// </summary>
    public class ArenaLobbyVoice : MonoBehaviour
    {

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
