/*
 * Shows the player's gold, energy, silver and passport from Config in the HUD currency bar, and
 * can switch each holder on or off. Gold is formatted through Utils.ConvertMoneyToString, and the
 * other values are shown as plain numbers. Updating also writes Config.Gold back into
 * UserInfo.totalStar, mirroring UIUserInfo, which copies totalStar into Gold.
 */
using TMPro;
using UnityEngine;

public class UIUserCurrency : MonoBehaviour
{
    [SerializeField] private Transform goldHolder, energyHolder, silverHolder, passportHolder;

    [Space(20)]
    [SerializeField] private TMP_Text txtGold, txtEnergy, txtSilver, txtPassport;

    // Start is called before the first frame update
    void Start()
    {
        // By default only the gold holder is visible.
        Show(true, false, false, false);
    }

    public void Show(bool isActiveGold, bool isActiveEnergy, bool isActiveSilver, bool isActivePassport)
    {
        goldHolder.gameObject.SetActive(isActiveGold);
        energyHolder.gameObject.SetActive(isActiveEnergy);
        silverHolder.gameObject.SetActive(isActiveSilver);
        passportHolder.gameObject.SetActive(isActivePassport);
    }

    public void UpdateCurrency()
    {
        // Keeps UserInfo.totalStar equal to Config.Gold, so that a later UIUserInfo.UpdateInfo
        // does not restore an older gold value.
        Singleton<Config>.Instance.UserInfo.totalStar = Singleton<Config>.Instance.Gold;
        txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold, 0);
        txtEnergy.text = Singleton<Config>.Instance.Energy.ToString();
        txtSilver.text = Singleton<Config>.Instance.Silver.ToString();
        txtPassport.text = Singleton<Config>.Instance.Passport.ToString();
    }
}
