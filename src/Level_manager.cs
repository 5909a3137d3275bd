/*
 * Locks level-select buttons beyond the saved progress and loads levels by scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_manager : MonoBehaviour
{
    public Button[] levelButtons;

    public void Start()
    {
        int levelreached = PlayerPrefs.GetInt("levelReached", 1);
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Button i stands for level i+1. With levelReached 3, buttons 0 to 2 stay usable and
            // later ones lock.
            if (i + 1 > levelreached)
                levelButtons[i].interactable = false;
        }
    }

    public void LoadLevel(string Name)
    {
        SceneManager.LoadScene(Name);
    }
}
