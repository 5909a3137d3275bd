/*
 * Serializable record of one user's leaderboard entry for the typing challenge, with star counts
 * and position.
 */
using System;

[Serializable]
public class ChallengeTypingDTO
{
    public string id;
    public string user_id;
    public int leaderboard_star;
    public string userName;
    public int current_user_star;
    public int position;
}
