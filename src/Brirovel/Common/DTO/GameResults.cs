/*
 * Bodies for one answer and for each player's end-of-game result; PlayerScoreBoard has no members.
 */
namespace Brirovel.Common.DTO
{
    public class AnswerQuestion
    {
        public string QuestionId { get; set; }
        public string Answer { get; set; }
    }

    public class PlayerResultEndGame
    {
        public string UserId { get; set; }
        public string DisplayName { get; set; }
        public int InvidualScore { get; set; }
        public int Rank { get; set; }
        /// <summary>
        /// Viewers appear in the result list with this flag set.
        /// </summary>
        public bool IsViewer { get; set; }
    }

    public class PlayerScoreBoard
    {
    }
}
