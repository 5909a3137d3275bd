/*
 * Loads the scene named by the inspector field when Level is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_comoplete_tut : MonoBehaviour
{
    public string name;
    public void Level()
    {
        SceneManager.LoadScene(name);
    }
}
