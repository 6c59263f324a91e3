/*
 * Holds the new email address that UpdateEmailRequest wraps.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UpdateEmail
    {
        public string EmailAddress { get; set; }
    }
}
