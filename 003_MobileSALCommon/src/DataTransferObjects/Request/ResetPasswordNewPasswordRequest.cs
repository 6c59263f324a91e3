/*
 * Carries an encrypted user id, a reset token, one security question id and its answer, and the
 * new password.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class ResetPasswordNewPasswordRequest
    {
        public string EncryptedUserId { get; set; }
        public string PasswordResetToken { get; set; }
        public int SecurityQuestionId { get; set; }
        public string SecurityQuestionAnswer { get; set; }
        public string NewPassword { get; set; }
    }
}
