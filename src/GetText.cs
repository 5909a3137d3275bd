using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GetText : MonoBehaviour
{
    public Transform contenWindow;
    public GameObject recallGameObject;

    // Start is called before the first frame update
    void Start()
    {
        // Reads every line of test.txt from StreamingAssets at start. Any read failure throws
        // here.
        string[] lines = File.ReadAllLines(Application.streamingAssetsPath + "/test.txt");

        foreach (var line in lines)
        {
            // Writes each line into the template first, so each clone copies that line's text. The
            // template keeps the last line.
            recallGameObject.GetComponent<Text>().text = line;
            Instantiate(recallGameObject, contenWindow);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
