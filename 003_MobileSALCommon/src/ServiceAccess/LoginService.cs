/*
 * Wraps the app's account calls to the backend: sign-in, token exchange, Epic endpoint discovery,
 * password reset, invite lookup and app-version checks. Each method serialises a request, sends it
 * through a new RESTProvider and turns the reply string into a typed response. Most follow one
 * pattern: parse the body as a JObject, map it onto the response type with ToObject, let the
 * inherited ParseErrorMessages fill Messages, then set Successful only when Messages is empty.
 * RequestBearerToken, GetServerURLStatus and DiscoverServiceConfigurationForEpic decide success in
 * their own ways. The class holds no fields, so calls share no state and need no set order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.VELTALOR.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.REST;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Declares no fields of its own; each method builds its own RESTProvider, so calls are
    /// independent of one another.
    /// </summary>
    public class LoginService : AService
    {
        /// <summary>
        /// Log In
        /// </summary>
        /// <param name="userName">User name</param>
        /// <param name="password">Password</param>
        /// <param name="appVer">appVer</param>
        /// <param name="ssoLogin">ssoLogin</param>
        /// <returns>UserAccountResponse</returns>
        public async Task<UserAccountResponse> LogIn(string userName, string password, string appVer, bool ssoLogin, string branchLinkJoinScheduledVisitToken)
        {
            // Reads Android Build properties directly, so this method only works on Android; the
            // result has the form "Android: <manufacturer> <model>".
            var deviceType = $@"Android: {(global::Android.OS.Build.Manufacturer)} {(global::Android.OS.Build.Model)}";
            var osVer = global::Android.OS.Build.VERSION.Release;

            // Create the post parameters and post request
            var postParams = JsonConvert.SerializeObject(new LoginRequest
            {
                UserName = userName,
                Password = password,
                RememberMe = true,
                DeviceType = deviceType,
                OsVersion = osVer,
                AppVersion = appVer,
                SsoLogin = ssoLogin,
                VisitToken = branchLinkJoinScheduledVisitToken
            });

            var rest = new RESTProvider();
            // The raw reply string and the user name are handed to the inherited
            // ValidateLoginResponse, which builds the returned UserAccountResponse.
            var response = await rest.PostAsync(ServiceConfiguration.GetPatientAccount, postParams);

            return ValidateLoginResponse(response, userName);
        }

        public async Task<BearerTokenResponse> OpenIdConnectLogIn(IdentityProvider idp, string accessToken)
        {
            var postParams = JsonConvert.SerializeObject(new OpenIdConnectLoginRequest()
            {
                OpenIdConnectAccessToken = accessToken
            });

            var rest = new RESTProvider();
            // The endpoint is built from the identity provider's TokenApiUrl, so the same code
            // serves whichever provider the caller passes.
            var response = await rest.PostAsync(ServiceConfiguration.GetOpenIdConnectRequest(idp.TokenApiUrl), postParams);

            var tokenResponse = new BearerTokenResponse();

            // JObject.Parse throws on an empty body, invalid JSON or a top-level array; nothing
            // here catches that, so it reaches the caller.
            var json = JObject.Parse(response);

            if (json != null)
            {
                tokenResponse = json.ToObject<BearerTokenResponse>();
            }

            // Runs after ToObject so that errors found in the JSON are added to the mapped object
            // rather than to the discarded default instance.
            ParseErrorMessages(tokenResponse, json);
            // Success means no messages: zero messages gives true, one or more gives false. This
            // relies on Messages being non-null at this point.
            tokenResponse.Successful = tokenResponse.Messages.Count < 1;

            return tokenResponse;
        }

        public async Task<BearerTokenResponse> EpicThirdPartyLogIn(string iss, string launchToken)
        {
            var postParams = JsonConvert.SerializeObject(new EpicThirdPartyLogInRequest()
            {
                Iss = iss,
                LaunchToken = launchToken
            });

            var rest = new RESTProvider();  
            // Unlike the other token calls, the endpoint here is fixed and not derived from an
            // identity provider.
            var response = await rest.PostAsync(ServiceConfiguration.GetEpicThirdPartyLogInRequest, postParams);

            var tokenResponse = new BearerTokenResponse();

            var json = JObject.Parse(response);

            if (json != null)
            {
                tokenResponse = json.ToObject<BearerTokenResponse>();
            }

            ParseErrorMessages(tokenResponse, json);
            tokenResponse.Successful = tokenResponse.Messages.Count < 1;

            return tokenResponse;
        }

        public async Task<BearerTokenResponse> EpicDirectLogIn(IdentityProvider idp, string authorizationCode, string platform)
        {
            var postParams = JsonConvert.SerializeObject(new EpicDirectLogInRequest()
            {
                AuthorizationCode = authorizationCode,
                Platform = platform
            });

            var rest = new RESTProvider();

            // The endpoint comes from idp.TokenApiUrl; the authorization code and platform travel
            // in the JSON body.
            var response = await rest.PostAsync(ServiceConfiguration.GetEpicDirectLogInRequest(idp.TokenApiUrl), postParams);

            var tokenResponse = new BearerTokenResponse();

            var json = JObject.Parse(response);

            if (json != null)
            {
                tokenResponse = json.ToObject<BearerTokenResponse>();
            }

            ParseErrorMessages(tokenResponse, json);
            tokenResponse.Successful = tokenResponse.Messages.Count < 1;

            return tokenResponse;
        }

        public async Task<IdpDiscoveryServiceConfigurationResponse> DiscoverServiceConfigurationForEpic(string discoveryUrl, Dictionary<string, string> headers)
        {
            var rest = new RESTProvider();

            // A GET with caller-supplied headers; the reply is expected to be a JSON object
            // holding a rest array.
            var response = await rest.GetAsync(discoveryUrl, headers);

            var discoResponse = new IdpDiscoveryServiceConfigurationResponse();

            var json = JObject.Parse(response);

            if (json != null)
            {
                try
                {
                    // The JSONPath filters pick the extension entries whose url is 'authorize' or
                    // 'token' under the first rest security block.
                    var authorizePath = "rest[0].security.extension[0].extension[?(@.url == 'authorize')]";
                    var tokenPath = "rest[0].security.extension[0].extension[?(@.url == 'token')]";

                    //Parse result
                    var authResult = json.SelectToken(authorizePath);
                    // If the filter matches nothing, SelectToken returns null and the indexer
                    // throws. If it matches more than one entry, SelectToken throws. Either way
                    // the catch below marks the response unsuccessful.
                    discoResponse.AuthorizeUrl = (string)authResult["valueUri"];

                    var tokenResult = json.SelectToken(tokenPath);
                    discoResponse.TokenUrl = (string)tokenResult["valueUri"];

                    discoResponse.Successful = true;
                }
                catch (Exception e)
                {
                    // On failure both URLs stay at their defaults and the error is logged rather
                    // than rethrown.
                    Logger.Instance.Error("Failed to retrieve Epic authorize URLs from base URL.", e);

                    discoResponse.Successful = false;
                }               
            }

            // A parse failure happens outside the try block, so it propagates; only path lookups
            // are covered by the catch.
            return discoResponse;
        }

        /// <summary>
        /// Request password reset
        /// </summary>
        /// <param name="userNameEmail">User name or email</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> ResetPassword(string userNameEmail)
        {
            var postParams = JsonConvert.SerializeObject(new ResetPasswordRequest()
            {
                EmailAddressOrUserName = userNameEmail
            });

            var rest = new RESTProvider();
            var response = await rest.PostAsync(ServiceConfiguration.PasswordResetRequest, postParams);

            // Logs the full reply body at debug level.
            Logger.Instance.Debug("Reset password response: {0}", response);

            // The body is not mapped onto this object; only the error messages from the JSON
            // decide the outcome.
            var responseJson = new ServiceResponse();

            var json = JObject.Parse(response);

            ParseErrorMessages(responseJson, json);

            responseJson.Successful = responseJson.Messages.Count < 1;

            return responseJson;
        }

        /// <summary>
        /// Reset password check info - get security question
        /// </summary>
        /// <param name="passwordResetToken">reset token</param>
        /// <param name="encryptedUserId">encrypted userid</param>
        /// <returns>ResetPasswordInfoResponse</returns>
        public async Task<ResetPasswordInfoResponse> ResetPasswordInfo(string passwordResetToken, string encryptedUserId)
        {
            var rest = new RESTProvider();
            // The URL is built from the user id and the token, passed in the reverse of this
            // method's parameter order.
            var response = await rest.GetAsync(ServiceConfiguration.PasswordResetInfoRequest(encryptedUserId, passwordResetToken));
            
            Logger.Instance.Debug("Reset password info response: {0}", response);

            var resetResponse = new ResetPasswordInfoResponse();

            var json = JObject.Parse(response);

            if (json != null)
            {
                // Mapping copies the reply's fields, such as the security question, before
                // ParseErrorMessages adds any errors.
                resetResponse = json.ToObject<ResetPasswordInfoResponse>();
            }

            ParseErrorMessages(resetResponse, json);

            resetResponse.Successful = resetResponse.Messages.Count < 1;

            return resetResponse;
        }

        /// <summary>
        /// Reset password - new password update
        /// </summary>
        /// <param name="encryptedUserId">Encrypted User Id</param>
        /// <param name="passwordResetToken">Reset token</param>
        /// <param name="securityQuestionId">Security question</param>
        /// <param name="securityQuestionAnswer">Security answer</param>
        /// <param name="newPassword">new password</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> ResetPasswordNewPassword(string encryptedUserId, string passwordResetToken, int securityQuestionId, string securityQuestionAnswer, string newPassword)
        {
            // The security question id and answer come from the earlier ResetPasswordInfo reply;
            // the server checks them together with the token.
            var postParams = JsonConvert.SerializeObject(new ResetPasswordNewPasswordRequest()
            {
                EncryptedUserId = encryptedUserId,
                PasswordResetToken = passwordResetToken,
                SecurityQuestionId = securityQuestionId,
                SecurityQuestionAnswer = securityQuestionAnswer,
                NewPassword = newPassword
            });

            var rest = new RESTProvider();
            var response = await rest.PostAsync(ServiceConfiguration.PasswordResetNewPasswordRequest, postParams);

            Logger.Instance.Debug("Reset password new password response: {0}", response);

            var responseJson = new ServiceResponse();

            var json = JObject.Parse(response);

            ParseErrorMessages(responseJson, json);

            responseJson.Successful = responseJson.Messages.Count < 1;

            return responseJson;
        }

        /// <summary>
        /// Get info needed for registering new user
        /// </summary>
        /// <param name="inviteToken">invite token</param>
        /// <returns>RegisterNewUserResponse</returns>
        public async Task<RegisterNewUserResponse> RegisterNewUserInfo(string inviteToken)
        {
            var rest = new RESTProvider();
            // A POST with no body; the invite token is carried in the URL built by
            // RegisterNewUserInfoRequest.
            var response = await rest.PostAsync(ServiceConfiguration.RegisterNewUserInfoRequest(inviteToken));

            Logger.Instance.Debug("Register new user info response: {0}", response);

            var registerNewUserResponse = new RegisterNewUserResponse();

            var json = JObject.Parse(response);

            if (json != null)
            {
                registerNewUserResponse = json.ToObject<RegisterNewUserResponse>();
            }

            ParseErrorMessages(registerNewUserResponse, json);

            registerNewUserResponse.Successful = registerNewUserResponse.Messages.Count < 1;

            return registerNewUserResponse;
        }

        /// <summary>
        /// Get Server URL Status
        /// </summary>
        /// <param name="platform">Platform name</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetServerURLStatus(string platform)
        {
            var postParams = JsonConvert.SerializeObject(new AppVersionRequest()
            {
                AppName = platform
            });

            var rest = new RESTProvider();
            // Uses the variant that returns a status code, and the body is not parsed. Only 200
            // counts as success, so 201 or 204 would give false.
            var response = await rest.PostAsyncWithResponseObject(ServiceConfiguration.LookupAppVersion, postParams);

            Logger.Instance.Debug("Get server url status response: {0}", response);

            // Success depends only on the HTTP status, not on any error messages in the reply.
            var responseJson = new ServiceResponse { Successful = response.statusCode == System.Net.HttpStatusCode.OK };
            return responseJson;
        }


        /// <summary>
        /// Get Current App Version
        /// </summary>
        /// <param name="platform">Platform name</param>
        /// <returns>AppVersionResponse</returns>
        public async Task<AppVersionResponse> GetCurrentAppVersion(string platform)
        {
            var postParams = JsonConvert.SerializeObject(new AppVersionRequest()
            {
                AppName = platform
            });

            var rest = new RESTProvider();
            // Posts to the same endpoint as GetServerURLStatus, but this method reads the body to
            // get version data.
            var response = await rest.PostAsync(ServiceConfiguration.LookupAppVersion, postParams);

            Logger.Instance.Debug("App version response: {0}", response);

            var appVersionResponse = new AppVersionResponse();

            var json = JObject.Parse(response);

            if (json != null)
            {
                appVersionResponse = json.ToObject<AppVersionResponse>();
            }

            ParseErrorMessages(appVersionResponse, json);

            appVersionResponse.Successful = appVersionResponse.Messages.Count < 1;

            return appVersionResponse;
        }

        /// <summary>
        /// Request Bearer Token
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="encryptedMFAKey">mfa_authenticator</param>
        /// <param name="mfaCode">mfa_token</param>
        /// <returns>BearerTokenResponse</returns>
        public async Task<BearerTokenResponse> RequestBearerToken(string username, string password, string encryptedMFAKey = null, string mfaCode = null)
        {
            // Builds a form-encoded password grant. A null user name or password is sent as empty,
            // and each value is percent-escaped, e.g. "a b&c" becomes "a%20b%26c", so the value
            // cannot add extra form fields.
            var postParams = string.Format("grant_type=password&username={0}&password={1}", Uri.EscapeDataString(username ?? string.Empty), Uri.EscapeDataString(password ?? string.Empty));
            // The MFA fields are added only when both are non-empty; if either one is missing,
            // neither is sent.
            if (!string.IsNullOrEmpty(encryptedMFAKey) && !string.IsNullOrEmpty(mfaCode))
            {
                postParams = string.Format("{0}&mfa_authenticator={1}&mfa_token={2}", postParams, Uri.EscapeDataString(encryptedMFAKey), Uri.EscapeDataString(mfaCode));
            }

            var rest = new RESTProvider();
            // Sent without a token and as application/x-www-form-urlencoded, because this call is
            // what obtains the token.
            var response = await rest.PostAsync(ServiceConfiguration.GetBearerTokenRequest, postParams, authToken: null, requireAuthToken: false, contentType: "application/x-www-form-urlencoded");

            // Unlike the other calls, the reply body is not logged here.
            Logger.Instance.Debug("Request Bearer Token response received");

            var tokenResponse = new BearerTokenResponse();

            // Parsing is wrapped here, so a malformed body gives Successful false instead of an
            // exception, unlike the other parsing methods.
            try 
            {
                var json = JObject.Parse(response);

                if (json != null)
                {
                    tokenResponse = json.ToObject<BearerTokenResponse>();
                }

                // Success is judged from ErrorCode and ErrorMessage being empty; Messages and
                // ParseErrorMessages play no part here.
                tokenResponse.Successful = string.IsNullOrEmpty(tokenResponse.ErrorCode) && string.IsNullOrEmpty(tokenResponse.ErrorMessage);
            } 
            catch(Exception e)
            {
                tokenResponse.Successful = false;
                // On failure the returned object may still hold default fields, so callers should
                // check Successful before reading the token.
                Logger.Instance.Debug("Could not parse the bearer token", e);
            }

            return tokenResponse;
        }
    }
}
