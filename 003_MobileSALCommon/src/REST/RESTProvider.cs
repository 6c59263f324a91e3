/*
 * Sends HTTP requests through RestSharp and returns the raw response body, or the body with its
 * status code, for the service layer to validate. Every public verb method forwards to one of two
 * private executors. Each executor builds a fresh client per call, attaches the body for POST, PUT
 * and DELETE, chooses bearer or basic authentication, adds extra headers and sends the request.
 * The bearer token comes from the shared ServiceConfiguration, and RefreshTokenService is awaited
 * before it is read. Non-200 statuses are only logged, and any exception thrown during a call is
 * logged and rethrown.
 */
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.Util.Common.Logging;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;

namespace Mobile.SAL.Common.REST
{
    /// <summary>
    /// Simple REST Provider with basic verbs.
    /// </summary>
    internal class RESTProvider
    {
        /// <summary>
        /// Content types passed to the executors as the body's media type; JSON is the default for
        /// every method that takes a body.
        /// </summary>
        public const string DEFAULT_JSON_URL_ENCODING = "application/json";
        public const string FORM_URL_ENCODING = "application/x-www-form-urlencoded";

        /// <summary>
        /// The body is sent, since DELETE is one of the verbs the executors attach a body to.
        /// </summary>
        public async Task<string> DeleteAsync(string url, string body, AuthorizationToken authorizationToken, string urlEncoding = DEFAULT_JSON_URL_ENCODING)
        {
            return await ExecuteAsync(Method.Delete, url, body, authorizationToken, urlEncoding, null);
        }

        /// <summary>
        /// Even without a token argument, a configured bearer token is attached, because
        /// requireAuthToken keeps its default of true.
        /// </summary>
        public async Task<string> GetAsync(string url)
        {
            return await ExecuteAsync(Method.Get, url, null, null, null, null);
        }

        public async Task<string> GetAsync(string url, Dictionary<string, string> additionalHeaders)
        {
            return await ExecuteAsync(Method.Get, url, null, null, null, additionalHeaders);
        }

        public async Task<string> GetAsync(string url, AuthorizationToken authorizationToken, Dictionary<string, string> additionalHeaders = null)
        {
            return await ExecuteAsync(Method.Get, url, null, authorizationToken, null, additionalHeaders);
        }

        /// <summary>
        /// Posts with no body; the bearer token is still attached when one is configured.
        /// </summary>
        public async Task<string> PostAsync(string url)
        {
            return await ExecuteAsync(Method.Post, url, null, null, null, null);
        }

        /// <summary>
        /// requireAuthToken false sends no bearer token (the token request itself).
        /// </summary>
        public async Task<string> PostAsync(string url, string jsonRequest, AuthorizationToken authToken = null, bool basicAuthentication = true, string contentType = DEFAULT_JSON_URL_ENCODING, Dictionary<string,string> additionalHeader = null, bool requireAuthToken = true)
        {
            // With requireAuthToken false and an authToken given, the request uses basic
            // authentication instead of the bearer header.
            return await ExecuteAsync(Method.Post, url, jsonRequest, authToken, contentType, additionalHeader, requireAuthToken);
        }

        /// <summary>
        /// Always uses the configured bearer token when there is one, since its executor has no
        /// requireAuthToken switch; use it when the caller must branch on the HTTP status.
        /// </summary>
        public async Task<ResponseObject> PostAsyncWithResponseObject(string url, string body, AuthorizationToken authorizationToken = null, bool logRequest = true, string urlEncoding = DEFAULT_JSON_URL_ENCODING)
        {
            return await ExecuteAsyncWithResponseObject(Method.Post, url, body, authorizationToken, urlEncoding, null);
        }

        /// <summary>
        /// The body is sent with the given content type; authorizationToken applies only when no
        /// bearer token is configured.
        /// </summary>
        public async Task<string> PutAsync(string url, string body, AuthorizationToken authorizationToken, bool logRequest = true, string urlEncoding = DEFAULT_JSON_URL_ENCODING)
        {
            return await ExecuteAsync(Method.Put, url, body, authorizationToken, urlEncoding, null);
        }

        /// <summary>
        /// Makes a service call to a URL with a json body.
        /// </summary>
        /// <param name="method">Which REST verb (i.e. GET, POST, etc) to call.</param>
        /// <param name="url"></param>
        /// <param name="body">The body of the request.</param>
        /// <param name="authorizationToken"></param>
        /// <param name="urlEncoding"></param>
        /// <param name="additionalHeaders"></param>
        /// <returns></returns>
        private static async Task<string> ExecuteAsync(Method method, string url, string body, AuthorizationToken authorizationToken, string urlEncoding, Dictionary<string, string> additionalHeaders, bool requireAuthToken = true)
        {
            try
            {
                // A new RestClient is created for every call, with the full URL as its base
                // address, and disposed with its connections when the call returns.
                using var client = new RestClient(url);

                var request = new RestRequest()
                {
                	Method = method
                };

                // A body passed with GET isn't sent; only POST, PUT and DELETE carry one, as a raw
                // body with the given content type.
                if (!string.IsNullOrEmpty(body))
                {
                    if (method == Method.Post || method == Method.Put || method == Method.Delete)
                    {
                        request.AddParameter(new BodyParameter("", body, urlEncoding, DataFormat.None));
                    }
                }

                // Bearer authentication wins over basic: the basic credentials apply only when
                // bearer isn't required or no bearer token is configured. The refresh is awaited
                // before the header is built, so the header reads any token the refresh replaced.
                if (requireAuthToken && !string.IsNullOrWhiteSpace(ServiceConfiguration.BearerAuthToken))
                {
                    await RefreshTokenService.Instance.RefreshTokenIfNeeded();
                    request.AddHeader("Authorization", $"Bearer {ServiceConfiguration.BearerAuthToken}");
                }
                else if (authorizationToken != null)
                {
                    client.Authenticator = new HttpBasicAuthenticator(authorizationToken.UserName, authorizationToken.Password);
                }

                // Extra headers are added last, after the authorization header.
                if (additionalHeaders != null)
                {
                    foreach (var headerEntry in additionalHeaders)
                    {
                        request.AddHeader(headerEntry.Key, headerEntry.Value);
                    }
                }

                Logger.Instance.Debug("Calling service({0}): {1}\nWith data: {2}", method, url, body);
                var response = await client.ExecuteAsync(request);

                // Any status other than 200, including 201 or 204, only logs a warning. The
                // content is returned either way, so callers judge success from the body.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Instance.Warn("Service call to {0} returned a {1} status code.", url, (int)response.StatusCode);
                }

                return response.Content;
            }
            catch (Exception ex)
            {
                // The exception is rethrown unchanged after logging, so callers see the original
                // error.
                Logger.Instance.Error(ex, "Error calling service at: {0}", url);
                throw;
            }
        }

        /// <summary>
        /// Makes a service call to a URL with a json body.
        /// </summary>
        /// <param name="method">Which REST verb (i.e. GET, POST, etc) to call.</param>
        /// <param name="url"></param>
        /// <param name="body">The body of the request.</param>
        /// <param name="authorizationToken"></param>
        /// <param name="urlEncoding"></param>
        /// <param name="additionalHeaders"></param>
        /// <returns></returns>
        private static async Task<ResponseObject> ExecuteAsyncWithResponseObject(Method method, string url, string body, AuthorizationToken authorizationToken, string urlEncoding, Dictionary<string, string> additionalHeaders)
        {
            try
            {
                using var client = new RestClient(url);

                var request = new RestRequest()
                {
                    Method = method
                };

                if (!string.IsNullOrEmpty(body))
                {
                    if (method == Method.Post || method == Method.Put || method == Method.Delete)
                    {
                        request.AddParameter(new BodyParameter("", body, urlEncoding, DataFormat.None));
                    }
                }

                // Same authentication order as ExecuteAsync but with no opt-out: a configured
                // bearer token is always refreshed and sent.
                if (!string.IsNullOrWhiteSpace(ServiceConfiguration.BearerAuthToken))
                {
                    await RefreshTokenService.Instance.RefreshTokenIfNeeded();
                    request.AddParameter(new HeaderParameter("Authorization", $"Bearer {ServiceConfiguration.BearerAuthToken}"));
                }
                else if (authorizationToken != null)
                {
                    client.Authenticator = new HttpBasicAuthenticator(authorizationToken.UserName, authorizationToken.Password);
                }

                if (additionalHeaders != null)
				{
					foreach (var headerEntry in additionalHeaders)
					{
						request.AddHeader(headerEntry.Key, headerEntry.Value);
					}
				}

                Logger.Instance.Debug("Calling service({0}): {1}\nWith data: {2}", method, url, body);
                var response = await client.ExecuteAsync(request);


                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Instance.Warn("Service call to {0} returned a {1} status code.", url, (int)response.StatusCode);
                }

                // The status travels with the content, so callers can branch on a code such as 401
                // without parsing the body.
                return new ResponseObject(response.Content, response.StatusCode);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error calling service at: {0}", url);
                throw;
            }
        }
    }

    /// <summary>
    /// Plain holder for a response's raw body and HTTP status code, both set once by the
    /// constructor.
    /// </summary>
    public class ResponseObject
    {
        public string content;
        public HttpStatusCode statusCode;
        public ResponseObject(string content, HttpStatusCode statusCode)
        {
            this.content = content;
            this.statusCode = statusCode;
        }
    }
}
