/*
 * Service reply whose IsSuccess tells whether the MFA token validation call succeeded.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class ValidateMFATokenResponse : ServiceResponse
    {
        public bool IsSuccess { get; set; }
    }
}
