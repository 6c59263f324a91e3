/*
 * Pairs an int security question id with the user's answer.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class CreateAccountSecurityQuestion
    {
        public int SecurityQuestionId { get; set; }
        public string Answer { get; set; }
    }
}
