/*
 * Holds one answer string, keyed by the id of its demographic question.
 */
namespace Mobile.VELTALOR.Common
{
    public class DemographicAnswer
    {
        public long DemographicQuestionId { get; set; }
        public string AnswerValue { get; set; }
    }
}
