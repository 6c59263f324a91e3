/*
 * Carries an Iss value and a launch token for login.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class EpicThirdPartyLogInRequest
    {
        public string Iss { get; set; }
        public string LaunchToken { get; set; }
    }
}
