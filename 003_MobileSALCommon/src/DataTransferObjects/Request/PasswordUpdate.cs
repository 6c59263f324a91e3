/*
 * Holds the old password, the new password and its confirmation.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class PasswordUpdate
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
