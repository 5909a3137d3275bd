/*
 * Declares serializable records for level progress, rewards, typing-level data and results,
 * rankings and per-level scores. They hold data only, and field names are the serialized keys,
 * including snake_case ones such as level_star_total. LevelStatus wraps DataLevel in a success,
 * message and code envelope, but its success is a string rather than a bool.
 */
using System;
using System.Collections.Generic;

namespace EduGame
{
    [Serializable]
    public class LevelStatus
    {
        public string success;
        public string message;

        public int code;
        public DataLevel data;
    }
    
    [Serializable]
    public class DataLevel
    {
        public string userId;
        public int highestLevel;
    }
    
    // Get Level Reward
    [Serializable]
    public class RewardGame
    {
        public int goldReward;
        public int expReward;
        public int totalGold;
        public int totalExp;
        public int level;
        public int expToNextLevel;

    }
    
    // Get Level Data
    [Serializable]
    public class Ballons
    {
        /// <summary>
        /// Each balloon entry has a time, its text content and an integer type.
        /// </summary>
        public int time;
        public string content;
        public int type;
    }

    [Serializable]
    public class TypingData
    {
        public int numberOfCorrectWordsToPass;
        public int numberOfQuestion;
        public List<Ballons> ballons;
    }
    
    [Serializable]
    public class TypingResultDataOffline
    {
        public int level;
        public int correctWords;
        public int typingSpeed;
        public int charactersPerMinute;
        public int wpm;
        public string typingStatistic;
        public bool pass;
        
        public TypingContext typingContext;
        public List<CertificateQuestion> answerQuestions;
    }

    /// <summary>
    /// Has the same six fields as RewardGame.
    /// </summary>
    [Serializable]
    public class RewardTypingOffline
    {
        public int goldReward;
        public int expReward;
        public int totalGold;
        public int totalExp;
        public int level;
        public int expToNextLevel;
    }
    
    [Serializable]
    public class RankingListData
    {
        public List<RankingItemData> listUserRanking;
    }

    [Serializable]
    public class RankingItemData
    {
        public string userId;
        public string playerName;
        public int indexRank;

        /// <summary>
        /// point and growthPoint are long, while rankChangedPoint and differentIndexType are int.
        /// </summary>
        public long point;
        public long growthPoint;
        public int differentIndexType;

        public int level;
        /// <summary>
        /// Uses the fully qualified BodyPositionEnum because this file imports no Brirovel
        /// namespace.
        /// </summary>
        public Dictionary<Brirovel.Common.Enum.BodyPositionEnum, string> Fittings;
        public bool IsMine;
        
        public int rankChangedPoint;
    }

    [Serializable]
    public class GameDMLevel
    {
        public string id;
        public float level_star_total;
        public double time_score;
        public bool is_first;
    }

    /// <summary>
    /// Unlike GameDMLevel, this sends an int level_id and an int star total, and adds time_total.
    /// </summary>
    [Serializable]
    public class GameDMLevelPost
    {
        public int level_id;
        public bool is_first;
        public int level_star_total;
        public double time_total;
        public double time_score;
    }
}
