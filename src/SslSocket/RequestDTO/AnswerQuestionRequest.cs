/*
 * Carries an answer for the question identified by QuestionId.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class AnswerQuestionRequest : RequestDTO
    {
        [Key(0)]
        public string QuestionId { get; set; }

        [Key(1)]
        public string Answer { get; set; }
    }
}
