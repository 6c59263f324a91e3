/*
 * Returns the security question id and text for a password reset.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class ResetPasswordInfoResponse : ServiceResponse
    {
        public int SecurityQuestionId { get; set; }
        public string SecurityQuestion { get; set; }
    }
}
