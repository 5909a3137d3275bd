/*
 * Records the next build index as the highest level reached in PlayerPrefs as soon as the scene
 * starts, then shows the completion object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Goal_2 : MonoBehaviour
{
    public GameObject level_complete;
    public int unlock;

    void Start()
    {
        unlock = SceneManager.GetActiveScene().buildIndex + 1;
        PlayerPrefs.SetInt("levelReached", Mathf.Max(PlayerPrefs.GetInt("levelReached", 0), unlock));
        level_complete.SetActive(true);
    }
}
