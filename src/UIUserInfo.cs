/*
 * Shows the player's experience as text and as a fill bar, syncs Config.Gold from the user's
 * totalStar, and refreshes the avatar.
 */
using EduGame.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUserInfo : MonoBehaviour
{
    [SerializeField] private Text txtExp, txtEnergy;
    [SerializeField] private Image imgExpFill, imgEnergyFill;
    [SerializeField] private AvatarDisplay avatar;

    public void UpdateInfo()
    {
        var user = Singleton<Config>.Instance.UserInfo;
        txtExp.text = user.totalExp.ToString() + "/" + user.expToNextLevel.ToString();
        // The float cast avoids integer division: 30 exp toward 120 gives 0.25, where integer
        // division would give 0.
        imgExpFill.fillAmount = (float)user.totalExp / user.expToNextLevel;
        // Copies the user's totalStar into Config.Gold, which UIUserCurrency then displays.
        Singleton<Config>.Instance.Gold = user.totalStar;

        avatar.SetData(true);
    }

    public void UpdateMyAvatar()
    {
        avatar.SetData(true);
    }
}
