/*
 * Starts a password reset with a single field that holds either an email or a user name.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class ResetPasswordRequest
    {
        public string EmailAddressOrUserName { get; set; }
    }
}
