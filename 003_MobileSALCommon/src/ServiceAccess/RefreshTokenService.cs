using System;
using System.Threading.Tasks;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.REST;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json.Linq;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Renews the bearer token held in ServiceConfiguration shortly before it expires.
    /// </summary>
    public class RefreshTokenService
    {
        private static readonly RefreshTokenService _instance = new RefreshTokenService();

        public static RefreshTokenService Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Asks the token endpoint for a new token when the current one is valid for a minute or
        /// less; a failed renewal is logged and the current token kept.
        /// </summary>
        public async Task RefreshTokenIfNeeded()
        {
            if (ServiceConfiguration.BearerTokenExpiry > DateTime.UtcNow.AddMinutes(1) || string.IsNullOrEmpty(ServiceConfiguration.RefreshToken))
            {
                return;
            }

            try
            {
                var postParams = "grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(ServiceConfiguration.RefreshToken);
                var response = await new RESTProvider().PostAsync(ServiceConfiguration.GetBearerTokenRequest, postParams, authToken: null, requireAuthToken: false, contentType: RESTProvider.FORM_URL_ENCODING);
                var tokenResponse = JObject.Parse(response).ToObject<BearerTokenResponse>();
                if (string.IsNullOrEmpty(tokenResponse.AccessToken))
                {
                    Logger.Instance.Warn("Bearer token was not renewed: {0} {1}", tokenResponse.ErrorCode, tokenResponse.ErrorMessage);
                    return;
                }

                ServiceConfiguration.BearerAuthToken = tokenResponse.AccessToken;
                ServiceConfiguration.RefreshToken = tokenResponse.RefreshToken ?? ServiceConfiguration.RefreshToken;
                ServiceConfiguration.BearerTokenExpiry = DateTime.UtcNow.AddSeconds(tokenResponse.ExpiresIn);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to renew the bearer token.");
            }
        }
    }
}
