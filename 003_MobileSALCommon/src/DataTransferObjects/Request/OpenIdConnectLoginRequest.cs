/*
 * Wraps a single OpenID Connect access token for login.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class OpenIdConnectLoginRequest
    {
        public string OpenIdConnectAccessToken { get; set; }
    }
}
