/*
 * Shows the signed-in user's display name once at Start, and every frame reads the "UserLevel" int
 * from PlayerPrefs, rewriting the level label only when that value changes.
 */
using TMPro;
using UnityEngine;

public class UserNameDisplay : MonoBehaviour
{
    [SerializeField]
    private TMP_Text text;

    [SerializeField]
    private TMP_Text level_text;

    const string UserLevel = "UserLevel";

    private int userLevel;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(true);
        text.text = Config.Instance.UserInfo.displayName;
    }

    private void Update()
    {
        // GetInt returns 0 when the key is missing, and userLevel also starts at 0, so a missing
        // or zero level leaves the label untouched.
        int _userLevel = PlayerPrefs.GetInt(UserLevel);
        if (userLevel != _userLevel)
        {
            userLevel = _userLevel;
            level_text.text = _userLevel.ToString();
        }
    }
    void UpdateLevel()
    {

    }

    void UpdateUI(int level)
    {
        level_text.text = level.ToString();
    }
}
