/*
 * Maps a token endpoint's JSON onto properties: access and refresh tokens, lifetime, and an error
 * code and description.
 */
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class BearerTokenResponse : ServiceResponse
    {
        /// <summary>
        /// JsonProperty fixes the snake_case wire names, so renaming a C# property leaves the JSON
        /// keys unchanged.
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }
        [JsonProperty("error")]
        public string ErrorCode { get; set; }
        [JsonProperty("error_description")]
        public string ErrorMessage { get; set; }
    }
}
