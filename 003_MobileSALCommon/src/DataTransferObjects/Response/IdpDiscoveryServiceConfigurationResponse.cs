/*
 * Returns the authorize and token endpoint URLs as plain strings.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class IdpDiscoveryServiceConfigurationResponse : ServiceResponse
    {
        public string AuthorizeUrl { get; set; }
        public string TokenUrl { get; set; }
    }
}
