/*
 * Carries an authorization code and a client platform string for login.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class EpicDirectLogInRequest
    {
        public string AuthorizationCode { get; set; }
        public string Platform { get; set; }
    }
}
