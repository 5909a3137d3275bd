using UnityEngine;


namespace EduGame
{
#pragma warning disable 649
    /// <summary>
    /// The component needs a TMP_InputField on the same object to read and write the name.
    /// </summary>
    [RequireComponent(typeof(TMPro.TMP_InputField))]
    public class PlayerNameInputField : MonoBehaviour
    {
        #region Private Constants

        // Store the PlayerPref Key to avoid typos
        const string playerNamePrefKey = "PlayerName";

        #endregion


        #region MonoBehaviour CallBacks

        /// <summary>
        /// MonoBehaviour method called on GameObject by Unity during initialization phase.
        /// </summary>
        void Start()
        {
            // The field is left as it is when no saved name exists.
            string defaultName = string.Empty;

            TMPro.TMP_InputField _inputField = this.GetComponent<TMPro.TMP_InputField>();


            if (_inputField != null)
            {
                if (PlayerPrefs.HasKey(playerNamePrefKey))
                {
                    defaultName = PlayerPrefs.GetString(playerNamePrefKey);
                    _inputField.text = defaultName;
                }
            }
        }

        #endregion


        #region Public Methods


        /// <summary>
        /// Sets the name of the player, and save it in the PlayerPrefs for future sessions.
        /// </summary>
        /// <param name="value">The name of the Player</param>
        public void SetPlayerName(string value)
        {
            // Empty names are never saved, so an earlier saved name stays.
            if (string.IsNullOrEmpty(value))
            {
                Debug.Log("Player Name is null or empty");
                return;
            }
            // save it in the player preferences for next time
            PlayerPrefs.SetString(playerNamePrefKey, value);
        }

        #endregion
    }
}
