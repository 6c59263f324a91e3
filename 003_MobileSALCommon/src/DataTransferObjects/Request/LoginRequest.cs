/*
 * Carries credentials, a remember-me flag, device, OS and app version strings, an SSO flag and a
 * visit token for sign-in.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class LoginRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        public string DeviceType { get; set; }
        public string OsVersion { get; set; }
        public string AppVersion { get; set; }
        public bool SsoLogin { get; set; }
        public string VisitToken { get; set; }
    }
}
