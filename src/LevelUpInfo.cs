/*
 * Sums the luck, strength and intelligence attributes of the skins the user has equipped and
 * writes the three totals to text fields. InitDataInfo is the entry point, and the totals are
 * reset on each call so repeated calls don't accumulate.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LevelUpInfo : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtActtack;
    [SerializeField]
    private TextMeshProUGUI txtLucky;
    [SerializeField]
    private TextMeshProUGUI txtIntelligent;

    int _totalLuckyDf;
    int _totalAttackDf;
    int _totalIntelligenceDf;

    public void InitDataInfo()
    {
        CheckDataDf();
    }

    private void CheckDataDf()
    {
        _totalLuckyDf = _totalIntelligenceDf = _totalAttackDf = 0;
        List<ItemInfo> shopInfo = Singleton<ShopManager>.Instance.ShopClothesDatas;
        foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            // Each skin value is matched to a shop clothes entry by item id. A missing attribute
            // leaves the out object null, which Convert.ToInt32 turns into 0, so that stat adds
            // nothing.
            ItemInfo item = shopInfo.Find(x => x.itemId.Equals(skin.Value));
            item.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out object vLuckyDf);
            item.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out object vAttackDf);
            item.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out object vInteligentDf);

            _totalLuckyDf += System.Convert.ToInt32(vLuckyDf);
            _totalAttackDf += System.Convert.ToInt32(vAttackDf);
            _totalIntelligenceDf += System.Convert.ToInt32(vInteligentDf);
        }

        txtActtack.text = _totalAttackDf.ToString();
        txtIntelligent.text = _totalIntelligenceDf.ToString();
        txtLucky.text = _totalLuckyDf.ToString();
    }
}
