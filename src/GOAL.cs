using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Records the next level as reached when the Player touches this trigger.
/// </summary>
public class GOAL : MonoBehaviour
{
    public GameObject level_complete;
    public int unlock;


    void Start()
    {
        // Restores normal time speed in case the scene was entered with time paused.
        Time.timeScale = 1;
        unlock = SceneManager.GetActiveScene().buildIndex + 1;
        level_complete.SetActive(false);
    }

    void OnTriggerEnter(Collider target)
    {
        if (target.CompareTag("Player"))
        {
            // Stores the build index plus one unless a later level was already reached: scene 3 sets levelReached to 4.
            PlayerPrefs.SetInt("levelReached", Mathf.Max(PlayerPrefs.GetInt("levelReached", 0), unlock));
            level_complete.SetActive(true);
        }
    }
}
