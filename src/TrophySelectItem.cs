/*
 * A slot in the profile's trophy row that shows either an add icon or one achievement's trophy
 * image. Clicking it opens the trophy picker, but only on the player's own profile and only when
 * some achievement has a non-zero Milestone; otherwise a notice says none is owned.
 */
using System.Linq;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityEngine.UI;

public class TrophySelectItem : MonoBehaviour
{
    [SerializeField]
    private Button btnShowTrophySelect;
    [SerializeField]
    private GameObject iconAdd;
    [SerializeField]
    private Image imgTrophy;
    [SerializeField]
    private int index;

    /// <summary>
    /// Null for a default slot.
    /// </summary>
    BEAchievementDto _achievement;
    // Start is called before the first frame update
    void Start()
    {
        btnShowTrophySelect.onClick.AddListener(OnClickShowTrophySelect);
    }

    public void Init(BEAchievementDto data, bool isDefault = false)
    {
        if (isDefault)
        {
            ShowIconAdd();
            _achievement = null;
            return;
        }
        // The image index is ActiveIndex shifted by one, so ActiveIndex 0 shows image 1.
        ShowImgTrophy(data.AchievementType, data.ActiveIndex+1);
        _achievement = data;
    }

    public void ShowIconAdd()
    {
        iconAdd.SetActive(true);
        imgTrophy.gameObject.SetActive(false);
    }

    public void ShowImgTrophy(AchievementTypeEnum type, int index)
    {
        imgTrophy.sprite = Singleton<ProfileManager>.Instance.GetImgTrophy(type, index);
        imgTrophy.gameObject.SetActive(true);
        iconAdd.SetActive(false);
    }

    void OnClickShowTrophySelect()
    {
        // Other players' profiles ignore the click.
        if (!Singleton<ProfileManager>.Instance.IsMyProfile) return;

        var isHas = Singleton<ProfileManager>.Instance.ProfileAchivements.Any(x => x.Milestone != 0);
        if (isHas)
        {
            UIProfile.Instance.ShowTrophySelect();
            return;
        }

        Singleton<Notice>.Instance.Show("THÔNG BÁO", "Bạn chưa sở hữu danh hiệu nào!!", null, "Đóng", null, null, true, true);
        return;
    }
}
