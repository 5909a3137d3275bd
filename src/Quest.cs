/*
 * Base screen: Awake records the instance and hides the loading overlay.
 */
using UnityEngine;
/*
    for be extended
*/
public class Quest : MonoBehaviour
{
    public static Quest Instance;
    protected void Awake()
    {
        Instance = this;
        LoadingManager.Instance.Hide();
    }
}
