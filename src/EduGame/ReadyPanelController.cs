/*
 * Disables the Ready button on Start and lets other code enable it through the static Instance set
 * in Awake.
 */
using EduGame;
using UnityEngine;
using UnityEngine.UI;

namespace EduGame
{
    public class ReadyPanelController : MonoBehaviour
    {
        public static ReadyPanelController Instance;
        
        [SerializeField]
        private Button ReadyButton;
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Start runs after Awake, so a call to IsReadyandActive made before Start is undone
            // here.
            ReadyButton.interactable = false;
        }

        public void IsReadyandActive()
        {
            ReadyButton.interactable = true;
        }
    }
}
