/*
 * Serializable reward summary with the gold and experience gained and their totals, the level, the
 * experience to the next level, and the wpm and accuracy values.
 */
using UnityEngine;

[System.Serializable]
public class RewardCertificate
{
    public int goldReward;
    public int expReward;
    public int totalGold;
    public int totalExp;
    public int level;
    public int expToNextLevel;
    public int wpm;
    public int accuracy;
    
}
