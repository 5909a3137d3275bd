/*
 * Public fields with no attributes, so the JSON keys are the field names as written.
 */
namespace Brirovel.Common
{
    /// <summary>Body of POST /typing/save-competition-results.</summary>
    public class CompetitionResult
    {
        public int level;
        public int rank;
        public int correctWords;
        public int wpm;
        public string roomName;
        public string roomId;
    }
}
