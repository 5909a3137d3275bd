using UnityEngine;

/// <summary>
/// Asset of the ranking categories; RankingDataManager imports its members statically.
/// </summary>
public class RankingCateConfig : ScriptableObject
{
}
