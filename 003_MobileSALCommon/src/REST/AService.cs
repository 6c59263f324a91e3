/*
 * Turns raw JSON response strings into typed ServiceResponse objects and sets their Successful
 * flag. Each Validate method parses the text and fills a result. The generic, typed and both login
 * validators then pass the parsed JObject to ParseErrorMessages, which collects server messages
 * through ParseMessages and drops success codes via CanAdd. The JToken helpers read values
 * strictly by JSON type and throw InvalidCastException on a mismatch, so a malformed field ends up
 * in the calling method's catch. Every Validate method catches its exceptions and returns a result
 * with Successful false and the ParseResponseException code instead of throwing.
 */
using Mobile.VELTALOR.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mobile.SAL.Common.REST
{
    /// <summary>
    ///  Provides a base class for all services.
    ///  
    ///  This class provides general purpose methods for validation of responses and the parsing of 
    ///  response data.
    /// </summary>
    public abstract class AService
    {
        /// <summary>
        /// Message code that every Validate method adds in its catch block, next to Successful
        /// false, when the body can't be parsed or a field has the wrong JSON type.
        /// </summary>
        protected const string ParseResponseException = "error_parse_service_response";



        /// <summary>
        /// Validates the basic response from the service.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public ServiceResponse ValidateGenericResponse(string response)
        {
            // Only the message arrays and top-level message fields are read, and no other body
            // field is copied into the result. A body of {} therefore gives Successful true, while
            // {"Message":"Server down"} adds an http_error message and gives false.
            ServiceResponse serviceResponse = new ServiceResponse();
            try
            {
                Logger.Instance.Debug("Response: {0}", response);
                // JObject.Parse throws for text that isn't a JSON object, such as a bare array or
                // an empty body, and that lands in the catch below.
                JObject o = JObject.Parse(response);

                //Deserialize errors and add them to the
                ParseErrorMessages(serviceResponse, o);

                serviceResponse.Successful = serviceResponse.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                // Messages added before the exception stay on this result, so it can carry server
                // codes as well as the parse code.
                Logger.Instance.Error(ex, "Failed validating response.");
                serviceResponse.Successful = false;
                serviceResponse.AddMessage(ParseResponseException);
            }

            return serviceResponse;
        }


        /// <summary>
        /// Validates any response that returns a container class that extends from ServiceResponse.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">Failed parsing response +  + response</exception>
        public T ValidateResponse<T>(string response) where T : ServiceResponse, new()
        {
            try
            {
                Logger.Instance.Debug("Response: {0}", response);

                JObject o = JObject.Parse(response);
                // ToObject fills the typed fields, honouring JsonProperty key names; server
                // messages are added afterwards by ParseErrorMessages.
                T serviceResponse = o.ToObject<T>();

                //Deserialize errors and add them to the
                ParseErrorMessages(serviceResponse, o);

                // A body whose only ErrorMessages entry has code GEN_SUCCESS ends with zero
                // messages, because CanAdd drops it. With no UserMessages or top-level message
                // after it, that body counts as successful.
                serviceResponse.Successful = serviceResponse.Messages.Count < 1;

                return serviceResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed parsing response.");

                // A fresh T replaces any partly filled object, which is why T needs a
                // parameterless constructor; the caller always gets a non-null result.
                T o = new T();
                o.Successful = false;
                o.AddMessage(ParseResponseException);
                return o;
            }
        }


        /// <summary>
        /// Custom parsing for login responses because I don't feel like having the Android service
        /// return the correct responses.  Just... copying what iOS does here.  :-/
        /// </summary>
        /// <param name="response"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        public UserAccountResponse ValidateLoginResponse(string response, string userName)
        {
            // The UserInfo checks below decide the login; messages can only turn it into a failure.
            UserAccountResponse userAccountResponse = new UserAccountResponse();

            try
            {

                Logger.Instance.Debug("Login response: {0}", response);

                JObject o = JObject.Parse(response);
                // UserInfo is checked on the raw JObject first, so a missing block is detected
                // without converting the rest of the body.
                JToken token = o["UserInfo"];
                // A missing or JSON-null UserInfo means the login failed.
                if (IsJTokenNull(token))
                {
                    userAccountResponse.Successful = false;
                    Logger.Instance.Info("Login failed for user {0}.  UserInfo not found.", userName);
                }
                else
                {
                    if (o != null)
                        userAccountResponse = o.ToObject<UserAccountResponse>();
                    // Even with a UserInfo block, the login only counts when it carries a
                    // non-blank UserIdEncrypted; an empty or whitespace id fails it.
                    if (userAccountResponse.UserInfo != null && !string.IsNullOrWhiteSpace(userAccountResponse.UserInfo.UserIdEncrypted))
                    {
                        userAccountResponse.Successful = true;
                    }
                    else
                    {
                        userAccountResponse.Successful = false;
                        Logger.Instance.Info("Login failed for user {0}.  Invalid UserId.", userName);
                    }
                }

                //Deserialize errors and add them to the
                ParseErrorMessages(userAccountResponse, o);
                // ParseErrorMessages runs in both branches, so a login rejected for missing
                // UserInfo still carries the server's message codes.
                userAccountResponse.Successful = userAccountResponse.Successful && userAccountResponse.Messages.Count < 1;

                return userAccountResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse login response.  Raw response [{0}].", response);

                // The partly built response is discarded here, so a failed parse returns only the
                // parse code and none of the server messages read before the error.
                UserAccountResponse failedResponse = new UserAccountResponse()
                {
                    Successful = false,
                };
                failedResponse.AddMessage(ParseResponseException);
                return failedResponse;
            }
        }

        /// <summary>
        /// Success here doesn't need any particular block in the body. Only error messages can fail
        /// it, so a body with no Doctor and no messages is reported as successful.
        /// </summary>
        public DoctorAccountResponse ValidateDoctorLoginResponse(string response, string userName)
        {
            DoctorAccountResponse doctorAccountResponse = new DoctorAccountResponse();
            try
            {
                Logger.Instance.Debug("Login response: {0}", response);
                JObject o = JObject.Parse(response);

                if (o != null)
                    doctorAccountResponse = o.ToObject<DoctorAccountResponse>();

                // Doctor and CurrentSchedule are read again from the raw tokens and assigned over
                // what ToObject produced; a missing or null token leaves the earlier value in
                // place.
                JToken doctorInfo = o["Doctor"];
                if (!IsJTokenNull(doctorInfo))
                    doctorAccountResponse.Doctor = doctorInfo.ToObject<Doctor>();

                JToken currentSchedule = o["CurrentSchedule"];
                if (!IsJTokenNull(currentSchedule))
                {
                    // SpecifyKind below keeps the clock value and only labels it UTC: a StartTime
                    // read as 14:00 stays 14:00 and isn't shifted by any offset.
                    doctorAccountResponse.CurrentSchedule = currentSchedule.ToObject<Schedule>();
                    // Since the response from this call does not include "Z" at the end, we are specifying as UTC DateTime:
                    doctorAccountResponse.CurrentSchedule.StartTime = DateTime.SpecifyKind(doctorAccountResponse.CurrentSchedule.StartTime, DateTimeKind.Utc);
                    doctorAccountResponse.CurrentSchedule.EndTime = DateTime.SpecifyKind(doctorAccountResponse.CurrentSchedule.EndTime, DateTimeKind.Utc);
                }


                //Deserialize errors and add them to the
                ParseErrorMessages(doctorAccountResponse, o);
                // Only messages with IsError true count here. A server notice sent with IsError
                // false leaves the doctor login successful, whereas the other message-parsing
                // validators fail on any message.
                doctorAccountResponse.Successful = doctorAccountResponse.Messages.Where(m => m.IsError).Count() < 1;

                return doctorAccountResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse login response");

                DoctorAccountResponse failedResponse = new DoctorAccountResponse()
                {
                    Successful = false,
                };
                failedResponse.AddMessage(ParseResponseException);
                return failedResponse;
            }
        }

        /// <summary>
        /// Expects the whole body to be a bare JSON boolean and copies it to Result, without
        /// reading server messages. Successful only says that the body parsed: "false" gives Result
        /// false with Successful true. An object body, such as one carrying ErrorMessages, can't
        /// convert to bool and ends in the catch.
        /// </summary>
        public SetupMFAResponse ValidateSetupMFAResponse(string response)
        {
            var result = new SetupMFAResponse();

            try
            {
                Logger.Instance.Debug("Response: {0}", response);

                result.Result = JsonConvert.DeserializeObject<bool>(response);

                result.Successful = true;

                return result;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed validating validate MFA token response.");

                result.Successful = false;
                result.AddMessage(ParseResponseException);
            }

            return result;
        }

		/// <summary>
		/// Validates the validate authentication service response.
		/// </summary>
		/// <param name="response">The response.</param>
		/// <returns></returns>
		public ValidateMFATokenResponse ValidateMFACodeResponse(string response)
        {
            // Success comes from the server's own IsSuccess flag; ErrorMessages in the body aren't
            // collected by this method.
            var result = new ValidateMFATokenResponse();

            try
            {
                Logger.Instance.Debug("Response: {0}", response);

                // DeserializeObject returns null for a body of null, and reading IsSuccess on it
                // then throws, which is the case the null check in the catch covers. If
                // deserializing itself throws, result keeps the instance created above.
                result = JsonConvert.DeserializeObject<ValidateMFATokenResponse>(response);

                result.Successful = result.IsSuccess;

                return result;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed validating validate MFA token response.");

                if (result == null)
                    result = new ValidateMFATokenResponse();
                result.Successful = false;
                result.AddMessage(ParseResponseException);
            }

            return result;
        }

        /// <summary>
        /// Validates the validate authentication service response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public GetMultiFactorAuthConfigurationResponse ValidateGetMultiFactorAuthConfigurationResponse(string response)
        {
            // Success means the deserialized Message is null or empty; any text there marks the
            // result failed but keeps the rest of the configuration.
            var result = new GetMultiFactorAuthConfigurationResponse();

            try
            {
                Logger.Instance.Debug("Response: {0}", response);

                result = JsonConvert.DeserializeObject<GetMultiFactorAuthConfigurationResponse>(response);

                result.Successful = string.IsNullOrEmpty(result.Message);

                return result;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed validating get MFA configuration response.");

                // As with the MFA code validator, a body of null leaves result null after
                // deserializing, so a new instance is made before the failure is recorded.
                if (result == null)
                    result = new GetMultiFactorAuthConfigurationResponse();
                result.Successful = false;
                result.AddMessage(ParseResponseException);
            }

            return result;
        }
        #region HELPER METHODS

        /// <summary>
        /// Parses the error messages.
        /// </summary>
        /// <param name="o">The o.</param>
        protected void ParseErrorMessages(ServiceResponse serviceResponse, JObject o)
        {
            //Deserialize errors
            if (!ParseMessages(serviceResponse, o, "ErrorMessages"))
            {
                // UserMessages is read only when the ErrorMessages pass added nothing, because
                // that array was absent, empty or held only filtered success codes. When
                // ErrorMessages is absent, its pass already tries the top-level message fields,
                // and a hit there stops UserMessages from being read.
                ParseMessages(serviceResponse, o, "UserMessages");
            }
        }

        /// <summary>
        /// Parses the messages found in a response.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private bool ParseMessages(ServiceResponse serviceResponse, JObject o, string msgType)
        {
            // An absent or null key gives a null array and takes the fallback branch below. A key
            // holding a non-array value throws and fails the whole validation. Each entry must be
            // a JSON object, since indexing a non-object entry by name throws.
            JArray messages = GetArrayFromJToken(o[msgType]);
            bool didFindMessages = false;

            if (messages != null)
            {
                foreach (var message in messages)
                {
                    //resetPassword service sends a success message if the email is sent!
                    string code = GetStringFromJToken(message["Code"]);
                    // A missing AssociatedValueList gives null values; an entry without IsError
                    // counts as an error, as AddMessage does by default.
                    List<string> associatedValues = GetArrayFromJToken(message["AssociatedValueList"])?.ToObject<List<string>>();
                    bool isError = GetBoolFromJToken(message["IsError"], true);

                    List<string> msgs = null;
                    JArray mArr = GetArrayFromJToken(message["Messages"]);
                    if (mArr != null)
                        msgs = mArr.ToObject<List<string>>();

                    Logger.Instance.Info("Service Error Message.  Code:[{0}] AssociatedValues:[{1}] IsError:[{2}] Messages:[{3}]", code, associatedValues, isError, msgs);

                    // Filtered codes are still logged above but don't count as found, so a list of
                    // only success codes returns false and lets the caller try UserMessages.
                    if (CanAdd(code))
                    {
                        serviceResponse.AddMessage(code, associatedValues, isError, msgs);
                        didFindMessages = true;
                    }
                }
            }
            else
            {
                // Fallback for bodies without the array: a lowercase message key wins over
                // Message, and errorCode supplies the code, defaulting to http_error. For example,
                // {"Message":"Server down"} with no errorCode adds code http_error with that text
                // as its user message.
                string msg = GetStringFromJToken(o["message"]);
                if (string.IsNullOrWhiteSpace(msg))
                    msg = GetStringFromJToken(o["Message"]);

                string code = GetStringFromJToken(o["errorCode"]);
                // An errorCode without any message text adds nothing and leaves didFindMessages
                // false.
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    Logger.Instance.Error(msg);
                    code = string.IsNullOrWhiteSpace(code) ? "http_error" : code;

                    serviceResponse.AddMessage(code, userMessages: new List<string>() { msg });
                    didFindMessages = true;
                }
            }

            return didFindMessages;
        }

        /// <summary>
        /// Compares the trimmed, lower-cased code, so " GEN_SUCCESS " and "PwdRes_EmailSent" are
        /// both filtered out; a null code becomes empty and is kept.
        /// </summary>
        private bool CanAdd(string code)
        {
            code = (code ?? string.Empty).ToLower().Trim();
            if (code.Equals("gen_success") || code.Equals("pwdres_emailsent"))
                return false;

            return true;
        }

        #region HELPERS

        /// <summary>
        /// Treats a key absent from a JObject, for which the indexer gives C# null, the same as an
        /// explicit JSON null.
        /// </summary>
        protected bool IsJTokenNull(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return true;
            return false;
        }

        /// <summary>
        /// Doesn't convert between types: a Code sent as the number 5 throws InvalidCastException
        /// instead of becoming "5".
        /// </summary>
        protected string GetStringFromJToken(JToken token)
        {
            if (IsJTokenNull(token))
                return null;
            if (token.Type != JTokenType.String)
                throw new InvalidCastException("Cannot cast token as a string");

            return (string)token;
        }

        /// <summary>
        /// Unlike the overloads that take a default, this one throws for a missing or null token as
        /// well.
        /// </summary>
        protected bool GetBoolFromJToken(JToken token)
        {
            if (IsJTokenNull(token))
                throw new InvalidCastException("Cannot cast a null token as a bool");
            if (token.Type != JTokenType.Boolean)
                throw new InvalidCastException("Cannot cast token as a bool");

            return (bool)token;
        }

        /// <summary>
        /// Only a JSON boolean passes; the string "true" throws.
        /// </summary>
        protected bool GetBoolFromJToken(JToken token, bool defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;
            if (token.Type != JTokenType.Boolean)
                throw new InvalidCastException("Cannot cast token as a bool");

            return (bool)token;
        }

        /// <summary>
        /// Gives three states: null for a missing token, otherwise the JSON boolean. A string such
        /// as "false" still throws.
        /// </summary>
        protected bool? GetBoolFromJTokenNullable(JToken token)
        {
            if (IsJTokenNull(token))
                return null;
            if (token.Type != JTokenType.Boolean)
                throw new InvalidCastException("Cannot cast token as a bool");

            return (bool)token;
        }

        /// <summary>
        /// Accepts only JSON integers, so 42.0, which parses as a float token, throws instead of
        /// being truncated.
        /// </summary>
        protected long GetLongFromJToken(JToken token, long defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;
            if (token.Type != JTokenType.Integer)
                throw new InvalidCastException("Cannot cast token as a long");

            return (long)token;
        }

        /// <summary>
        /// Same rule as the long reader: only integer tokens pass.
        /// </summary>
        protected int GetIntFromJToken(JToken token, int defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;
            if (token.Type != JTokenType.Integer)
                throw new InvalidCastException("Cannot cast token as a int");

            return (int)token;
        }

        /// <summary>
        /// Requires a float token. A whole number written as 5 is an integer token and throws, so
        /// it must arrive as 5.0.
        /// </summary>
        protected float GetFloatFromJToken(JToken token, float defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;
            if (token.Type != JTokenType.Float)
                throw new InvalidCastException("Cannot cast token as a float");

            return (float)token;
        }

        /// <summary>
        /// A Date token exists only when JObject.Parse recognised the string as a date; a date
        /// string it didn't recognise stays a String token and throws here.
        /// </summary>
        protected DateTime GetDateFromJToken(JToken token, DateTime defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;
            if (token.Type != JTokenType.Date)
                throw new InvalidCastException("Cannot cast token as a date");

            return (DateTime)token;
        }

        /// <summary>
        /// A missing or null token gives null; any other token must be of Date type, as in
        /// GetDateFromJToken.
        /// </summary>
        protected DateTime? GetDateFromJTokenNullable(JToken token, DateTime? defaultValue)
        {
            if (IsJTokenNull(token))
                return null;
            if (token.Type != JTokenType.Date)
                throw new InvalidCastException("Cannot cast token as a date");

            return (DateTime)token;
        }

        /// <summary>
        /// The returned JArray is the token itself, not a copy, so changing it changes the parsed
        /// document.
        /// </summary>
        protected JArray GetArrayFromJToken(JToken token)
        {
            if (IsJTokenNull(token))
                return null;
            if (token.Type != JTokenType.Array)
                throw new InvalidCastException("Cannot cast token as an array");

            return (JArray)token;
        }

        #endregion

        #endregion
    }
}
