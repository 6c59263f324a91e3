/*
 * Pairs a social history id string with one answer value.
 */
namespace Mobile.VELTALOR.Common
{
    public class SocialHistoryQuestion
    {
        public string SocialHistoryId { get; set; }
        public string AnswerValue { get; set; }
    }
}
