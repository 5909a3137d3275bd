/*
 * Distance indicator for one boat. Init places it under the game's distance UI at a height taken
 * from a viewport Y. ShowLeft and ShowRight turn on an arrow whose label joins the boat number and
 * a distance; the Hile methods turn an arrow off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SailingArrow : MonoBehaviour
{
    Transform _sternBoat = null;

    [SerializeField]
    private GameObject rightArrow;
    [SerializeField]
    private GameObject leftArrow;
    [SerializeField]
    private Text distanceLeft;
    [SerializeField]
    private Text distanceRight;
    private string _index;

    public void Init(float viewportY, int index)
    {
        _index = index.ToString();
        gameObject.SetActive(true);
        transform.SetParent(SailingGame.Instance.UIDistance);
        // Viewport Y is mapped to a local Y centred on 0. Example: 0.75 on a 1080-pixel-high
        // screen gives (0.75 - 0.5) * 1080 = 270.
        transform.localPosition = new Vector3(0, (viewportY - 0.5f) * Screen.height, 0);
        transform.localScale = new Vector3(1, 1, 1);
        transform.localRotation = Quaternion.Euler(0, 0, 0);

    }

    public void HileLeft() {
        leftArrow.SetActive(false);
    }
    
    public void HileRight() {
        rightArrow.SetActive(false);
    }

    public void ShowLeft(string distance)
    {
        leftArrow.SetActive(true);
        distanceLeft.text = "<color=white>Thuyền "+_index+": </color>"+distance;
        Debug.Log(distanceLeft.text);
    }

    public void ShowRight(string distance)
    {
        rightArrow.SetActive(true);
        distanceRight.text = "<color=white>Thuyền "+_index+": </color>"+distance;
        Debug.Log(distanceRight.text);
    }
}
