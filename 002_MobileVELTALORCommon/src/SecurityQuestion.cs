/*
 * Pairs an int security question id with the question text.
 */
namespace Mobile.VELTALOR.Common
{
    public class SecurityQuestion
    {
        public int SecurityQuestionId { get; set; }
        public string Question { get; set; }
    }
}
