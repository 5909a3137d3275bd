/*
 * Fills one ranking row from a RankingItemData: avatar, background and rank-icon sprites, the rank
 * number, an up or down arrow, the score text and the rank-change count. Init stores the data and
 * the in-scroll flag in fields, then calls the setters in a fixed order, and each setter reads
 * those fields. In the scroll, rows ranked above 3 use white text and the others use black. Any
 * exception raised during setup is caught and logged as a single error.
 */
using EduGame;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankingItemScene : EnhancedScrollerCellView
{
    [SerializeField] TMP_Text   txtRankIndex;
    [SerializeField] TMP_Text   txtAchievement;
    [SerializeField] Image      imgRankIcon;
    [SerializeField] Image      imgUpOrDown;
    [SerializeField] Image      imgBg;
    [SerializeField] Sprite[]   sprBgRanks;
    [SerializeField] Sprite[]   sprIconRanks;
    [SerializeField] Sprite     sprArrowUp;
    [SerializeField] Sprite     sprArrowDown;
    [SerializeField] AvatarDisplay avatar;
    [SerializeField] TMP_Text   txtName;
    [SerializeField] TMP_Text   txtChangeRanking;

    RankingItemData _data;
    bool _isInScroll;

    /// <summary>
    /// The fields are set before the setters run because every setter reads _data and _isInScroll.
    /// If one setter throws, the setters after it are skipped and the row stays partly filled.
    /// </summary>
    public void Init(RankingItemData data, bool isInScroll)
    {
        try
        {
            _data = data;
            _isInScroll = isInScroll;
            SetAvatar();
            SetRankBg();
            SetRankIcon();
            SetTxtRankIndex();
            SetArrowImage();
            SetTxtScore(isInScroll);
            // Only scrolled rows ranked 4 or lower get a white name. The top three and rows shown
            // outside the scroll get black.
            if (isInScroll && _data.indexRank > 3)
            {
                txtName.color = Color.white;
            }
            else
            {
                txtName.color = Color.black;
            }
            SetTxtChangeRanking(isInScroll);
        }
        catch
        {
            Debug.LogError("Error when init rankng");
        }
    }

    private void SetTxtChangeRanking(bool inScroller)
    {
        // A change of zero hides the count. The value is shown without its sign, so -3 appears as
        // "3", and the arrow image carries the direction.
        txtChangeRanking.gameObject.SetActive(_data.rankChangedPoint != 0);
        txtChangeRanking.text = Mathf.Abs(_data.rankChangedPoint).ToString();
        txtChangeRanking.color = (_data.indexRank > 3 && inScroller) ? Color.white : Color.black;
    }
    private void SetAvatar()
    {
        avatar.Initialized(_data.IsMine, _data.userId, _data.playerName, _data.level, _data.Fittings);
    }
    /// <summary>
    /// An indexRank of -1 marks a player with no score.
    /// </summary>
    bool CheckPlayerHasntScore(RankingItemData dataPlayer)
    {
        return dataPlayer.indexRank == -1;
    }
    private void SetTxtScore(bool isInScroll)
    {
        string finalScore = "";
        string colorScoreDefault = "";
        string colorScorePlayer = "";
        string scoreText = Utils.ConvertNumberToString(_data.point);
        string lastScore = Utils.ConvertNumberToString(_data.growthPoint);

        // The placeholders are {0} the score, {1} the added sign and {2} the growth value. Both
        // templates are the same for each colour scheme.
        colorScoreDefault = "<size=35><color=#000000>{0}</color></size><color=#2D7800>({1}{2})</color>";
        colorScorePlayer = "<size=35><color=#000000>{0}</color></size><color=#2D7800>({1}{2})</color>";
        
        // For an int rank, >= 4 selects the same rows as the > 3 checks used for the name and the
        // change count.
        if (_data.indexRank >= 4 && isInScroll)
        {
            colorScoreDefault="<size=35><color=#FFFFFF>{0}</color></size><color=#07FF70>({1}{2})</color>";
            colorScorePlayer = "<size=35><color=#FFFFFF>{0}</color></size><color=#07FF70>({1}{2})</color>";
        }
        
        if (CheckPlayerHasntScore(_data))
        {
            // With no score, the score and growth slots both show "_" and no sign is added.
            finalScore = string.Format(colorScoreDefault, "_", "" , "_");
        }
        else
        {
            // Only a positive growth gets a "+". Zero and negative growth get no added sign.
            string sign = _data.growthPoint > 0 ? "+" : "";
            if (_data.IsMine)
            {
                finalScore = string.Format(colorScoreDefault, scoreText,sign, lastScore );
            }
            else
            {
                finalScore = string.Format(colorScorePlayer, scoreText,sign, lastScore);
            }
        }
        
        txtAchievement.text = finalScore;
    }
    private void SetArrowImage()
    {
        if (_data.indexRank == 0)
        {
            imgUpOrDown.gameObject.SetActive(false);
        }
        // differentIndexType 0 shows the up arrow, 1 shows the down arrow, and any other value
        // hides it. This switch runs after the rank-0 check, so its result decides the final
        // visibility.
        switch (_data.differentIndexType)
        {
            case 0:
                imgUpOrDown.sprite = sprArrowUp;
                imgUpOrDown.gameObject.SetActive(true);
                break;
            case 1:
                imgUpOrDown.sprite = sprArrowDown;
                imgUpOrDown.gameObject.SetActive(true);
                break;
            default:
                imgUpOrDown.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Outside the scroll, the number is always shown, with "_" for rank 0 or less. In the scroll,
    /// a rank from 1 to sprIconRanks.Length hides the text because the icon shows the rank. For
    /// example, with 3 icons, rank 2 gives 1 &lt; 3 and the text is hidden, while rank 5 shows "5".
    /// Negative ranks also pass the first check and are hidden.
    /// </summary>
    private void SetTxtRankIndex()
    {
        var rank = _data.indexRank;
        if (!_isInScroll)
        {
            txtRankIndex.gameObject.SetActive(true);
            if (rank <= 0)
            {
                txtRankIndex.text = "_";
            }
            else
            {
                txtRankIndex.text = rank.ToString();
            }
            return;
        }

        if (rank - 1 < sprIconRanks.Length && rank != 0)
        {
            txtRankIndex.gameObject.SetActive(false);
            return;
        }
        if (rank == 0)
        {
            txtRankIndex.gameObject.SetActive(true);
            txtRankIndex.text = "_";
            return;
        }

        txtRankIndex.gameObject.SetActive(true);
        txtRankIndex.text = rank.ToString();
    }

    private void SetRankIcon()
    {
        // Ranks are 1-based, so rank 1 uses sprite index 0. Rank 0, negative ranks and ranks past
        // the array show no icon.
        var indexRank = _data.indexRank - 1;
        if(!_isInScroll)
        {
            imgRankIcon.gameObject.SetActive(false);
        }
        else if (indexRank >= 0 && indexRank < sprIconRanks.Length)
        {
            imgRankIcon.gameObject.SetActive(true);
            imgRankIcon.sprite = sprIconRanks[indexRank];
        }
        else
        {
            imgRankIcon.gameObject.SetActive(false);
        }
    }

    private void SetRankBg()
    {
        // Rows outside the scroll keep whatever background sprite they already have.
        if (!_isInScroll) return;
        var indexRank = _data.indexRank - 1;
        if (indexRank >= 0 && indexRank < sprBgRanks.Length)
        {
            imgBg.sprite = sprBgRanks[indexRank];
        }
        else
        {
            // Ranks with no matching sprite, such as 0, negative or beyond the array, use the last
            // background. This requires sprBgRanks to hold at least one sprite.
            imgBg.sprite = sprBgRanks[sprBgRanks.Length-1];
        }
    }
}
