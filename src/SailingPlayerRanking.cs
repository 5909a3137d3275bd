using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;

/// <summary>
/// One seat row of a boat's result card: place, name and score. UpdateValue tells whether the row
/// is the local player's.
/// </summary>
public class SailingPlayerRanking : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtIndex;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtScore;
    [SerializeField] private GameObject objMine;

    public void Init(int index)
    {
        txtIndex.text = (index + 1).ToString();
        Reset();
    }

    public bool UpdateValue(UserInfo player)
    {
        var isMine = player.UserName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper());
        txtName.text = player.UserName;
        txtScore.text = player.InvidualScore.ToString();
        objMine.SetActive(isMine);
        return isMine;
    }

    public void Reset()
    {
        txtName.text = string.Empty;
        txtScore.text = string.Empty;
        objMine.SetActive(false);
    }
}
