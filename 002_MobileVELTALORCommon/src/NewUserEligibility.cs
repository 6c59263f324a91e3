/*
 * Bundles a user name, two consent flags, and device type, OS and app version strings from the
 * client.
 */
namespace Mobile.VELTALOR.Common
{
    public class NewUserEligibility
    {
        public string UserName { get; set; }
        public bool AgreeToHipaa { get; set; }
        public bool AgreeToTermsOfUse { get; set; }
        public string DeviceType { get; set; }
        public string OsVersion { get; set; }
        public string ApplicationVersion { get; set; }
    }
}
