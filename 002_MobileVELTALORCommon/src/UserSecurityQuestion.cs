/*
 * Holds a security question id, the question text and the user's answer.
 */
namespace Mobile.VELTALOR.Common
{
    public class UserSecurityQuestion
    {
        public int SecurityQuestionId { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
