using System.Collections.Generic;

namespace Brirovel.Common.DTO
{
    /// <summary>A sailing question; Time is the seconds the boats have to answer it.</summary>
    public class SailingGameQuestionResponseDTO
    {
        public int Index { get; set; }
        public string QuestionId { get; set; }
        public string Question { get; set; }
        public float Time { get; set; }
    }

    /// <summary>The outcome of a question: the answering team (-1 when none) and every boat's score.</summary>
    public class SailingGameAnswerResponseDTO
    {
        public int TeamIndex { get; set; }
        public bool IsCorrect { get; set; }
        public int RewardScore { get; set; }
        public List<BoatInfoDTO> listBoats { get; set; }
    }

    public class SailingGameResponseScoreBoardDTO
    {
        public List<BoatInfoDTO> listBoats { get; set; }
    }
}
