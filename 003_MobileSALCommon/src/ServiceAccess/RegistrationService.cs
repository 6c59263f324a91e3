/*
 * Wraps the registration and account-creation calls of the mobile client in one service class.
 * Each public method builds a request object, serializes it to JSON with Json.NET, and sends it
 * through a new RESTProvider to an endpoint taken from ServiceConfiguration. The raw response
 * string then goes to a matching private Validate method. That method parses it into a typed
 * response, collects error messages via ParseErrorMessages, and sets Successful only when no
 * messages were collected. Parse failures never propagate from the validators; they come back as
 * an unsuccessful response carrying ParseResponseException.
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
    /// Inherits ParseErrorMessages, ParseResponseException and the Successful/Messages pattern from
    /// AService. No state is kept between calls, because every method creates its own RESTProvider.
    /// </summary>
    public class RegistrationService : AService
    {

        /// <summary>
        /// Fetches the account-creation options with a GET that has no request body.
        /// </summary>
        public async Task<GetAccountCreationOptionsResponse> StartCreateAccount()
        {
            var restProvider = new RESTProvider();
            var responseString = await restProvider.GetAsync(ServiceConfiguration.CreateAccountOptions);
            return ValidateRegistrationCreateAccountOptionsResponse(responseString);
        }

        /// <summary>
        /// Wraps the user name in a UserNameExistsRequest and posts it. The validator decides
        /// success from the parsed message list, not from the HTTP call itself.
        /// </summary>
        public async Task<GetUserNameValidationResponse> ValidateUserName(string userName)
        {
            var request = JsonConvert.SerializeObject(new UserNameExistsRequest { UserName = userName });
            var restProvider = new RESTProvider();
            var responseString = await restProvider.PostAsync(ServiceConfiguration.CreateAccountUserNameExists,request);
            return ValidateUserNameResponse(responseString);
        }
        public async Task<CreateAccountResponse> CreateAccount(string firstName, string lastName, string middleName,
            DateTime dateOfBirth, string emailAddress, string userName, string password,
            List<CreateAccountSecurityQuestion> securityQuestionAnswers, string branchInviteToken, 
		string scheduledVisitToken, string scheduledVisitId)
        {
            var createAccountRequest = new CreateAccountRequest
            {
                FirstName = firstName,
				InvitationToken = branchInviteToken,
                LastName = lastName,
                DateOfBirth = dateOfBirth,
                EmailAddress = emailAddress,
                UserName = userName,
                Password = password,
                SecurityQuestionAnswers = securityQuestionAnswers,
                    ScheduledVisitToken = scheduledVisitToken,
                    ScheduledVisitId = scheduledVisitId
            };

            // An empty or null middle name leaves MiddleName at its default value, so "" is never
            // sent as a middle name.
            if (!string.IsNullOrEmpty(middleName))
            {
                createAccountRequest.MiddleName = middleName;
            }

            var request = JsonConvert.SerializeObject(createAccountRequest);

            var restProvider = new RESTProvider();

            var responseString = await restProvider.PostAsync(ServiceConfiguration.CreateAccount, request);
            return ValidateCreateAccountResponse(responseString);
        }

        /// <summary>
        /// The contact id goes into the endpoint path built by
        /// ServiceConfiguration.RegistrationStart, not into a body, and is sent with GET.
        /// </summary>
        public async Task<RegistrationStartResponse> StartRegistration(string contactId)
        {
            var restProvider = new RESTProvider();
            var responseString = await restProvider.GetAsync(ServiceConfiguration.RegistrationStart(contactId));
            return ValidateRegistrationStartResponse(responseString);
        }

        public async Task<PatientRelationshipsResponse> GetPatientRelationships()
        {
            var restProvider = new RESTProvider();
            // This PostAsync call passes no request body; only the endpoint is supplied.
            var responseString = await restProvider.PostAsync(ServiceConfiguration.LookupPatientRelationships);
            return ValidatePatientRelationshipsResponse(responseString);
        }

        public async Task<EmailAddressExistsResponse> CheckEmailAdressExists(string email, string patientIdEncrypted,
            string crmContactId)
        {
            var request =
                JsonConvert.SerializeObject(new EmailAddressExistsRequest
                {
                    Email = email,
                    PatientIdEncrypted = patientIdEncrypted,
                    CrmContactId = crmContactId
                });
            var restProvider = new RESTProvider();
            var responseString = await restProvider.PostAsync(ServiceConfiguration.RegistrationEmailAddressExists, request);
            return ValidateEmailAddressExistsResponse(responseString);
        }
        public async Task<VerifyEligibilityResponse> CheckEligibility(DateTime dob, string first, string middle, string last,
            Guid? employerAccountId, string subscriberId, string registrationCode, long relationshipTypeId, string primaryFirst, string primaryMiddle, string primaryLast, DateTime? primaryDob)
        {
            // Only the middle name is null-guarded before trimming. A null first or last name
            // throws at Trim on the next line before any request is sent.
            if (middle != null) { middle = middle.Trim(); }
            // Only the dependent's names are trimmed; for example " Ann " becomes "Ann". The
            // primary subscriber's names are sent exactly as passed.
            var request = JsonConvert.SerializeObject(new EligibilityInformation { DateOfBirth = dob, FirstName = first.Trim(), MiddleName = middle, LastName = last.Trim(), EmployerAccountId = employerAccountId, SubscriberId = subscriberId, RegistrationCode = registrationCode, RelationshipType = relationshipTypeId, PrimaryFirstName = primaryFirst, PrimaryLastName = primaryLast, PrimaryMiddleName = primaryMiddle, PrimaryDateOfBirth = primaryDob });
            var restProvider = new RESTProvider();
            var responseString = await restProvider.PostAsync(ServiceConfiguration.RegistrationCheckEligibility, request);
            return ValidatePatientRegistrationResponse(responseString);
        }
        /// <summary>
        /// Mutates the caller's userEligibility object in place before serializing it, so the
        /// caller sees the forced flags and device fields afterwards.
        /// </summary>
        public async Task<UserAccountResponse> AddUser(NewUserEligibility userEligibility, string appVersion)
        {
            // Both agreement flags are set to true here regardless of what the caller supplied.
            userEligibility.AgreeToHipaa = true;
            userEligibility.AgreeToTermsOfUse = true;
	        // Builds the device description from the Android build properties. A manufacturer M
	        // and model X produce "Android: M X".
	        userEligibility.DeviceType = $"Android: {(global::Android.OS.Build.Manufacturer)} {(global::Android.OS.Build.Model)}";
	        userEligibility.OsVersion= global::Android.OS.Build.VERSION.Release ; //rel: 7.1 | 10
            userEligibility.ApplicationVersion = appVersion; 
            var request = JsonConvert.SerializeObject(userEligibility);
            var restProvider = new RESTProvider();
            var responseString = await restProvider.PostAsync(ServiceConfiguration.RegistrationAddUser, request);
            // The user name is passed alongside the raw response to ValidateLoginResponse, which
            // is not one of this class's validators.
            return ValidateLoginResponse(responseString, userEligibility.UserName);
        }

        #region validation
        private GetAccountCreationOptionsResponse ValidateRegistrationCreateAccountOptionsResponse(string input)
        {
            var responseObject = new GetAccountCreationOptionsResponse();

            // Everything from parsing to deriving Successful is inside the try, so malformed JSON
            // or a mapping failure becomes an unsuccessful response instead of an exception.
            try
            {
                Logger.Instance.Debug("CreateAccountOptions response: {0}", input);

                var parsedSettings = JObject.Parse(input);

                if (parsedSettings != null)
                {
                    // The deserialized object replaces the empty one, so a Successful value inside
                    // the JSON is overwritten two lines below.
                    responseObject = parsedSettings.ToObject<GetAccountCreationOptionsResponse>();
                }

                ParseErrorMessages(responseObject, parsedSettings);
                // Success is derived from the message count alone. For example, if
                // ParseErrorMessages adds one message, Count is 1 and Successful is false; with
                // zero messages it is true.
                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse RegistrationCreateAccountOptions response");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
                return responseObject;
            }
        }

        private GetUserNameValidationResponse ValidateUserNameResponse(string input)
        {
            var responseObject = new GetUserNameValidationResponse();

            try
            {
                Logger.Instance.Debug("ValidateUserNameResponse response: {0}", input);

                var parsedSettings = JObject.Parse(input);

                if (parsedSettings != null)
                {
                    responseObject = parsedSettings.ToObject<GetUserNameValidationResponse>();
                }

                ParseErrorMessages(responseObject, parsedSettings);
                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse ValidateUserNameResponse response");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
                return responseObject;
            }
        }

        private CreateAccountResponse ValidateCreateAccountResponse(string input)
        {
            var responseObject = new CreateAccountResponse();

            try
            {
                Logger.Instance.Debug("CreateAccountResponse response: {0}", input);

                var parsedSettings = JObject.Parse(input);

                if (parsedSettings != null)
                {
                    responseObject = parsedSettings.ToObject<CreateAccountResponse>();
                }

                ParseErrorMessages(responseObject, parsedSettings);
                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse CreateAccountResponse response");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
                return responseObject;
            }
        }

        /// <summary>
        /// Unlike the other validators, this one keeps the wrapper object and stores the whole JSON
        /// body in its RegistrationStart property.
        /// </summary>
        RegistrationStartResponse ValidateRegistrationStartResponse(string response)
        {
            var responseObject = new RegistrationStartResponse();

            try
            {
                Logger.Instance.Debug("Registration start response: {0}", response);

                var parsedSettings = JObject.Parse(response);

                if (parsedSettings != null)
                {
                    // The entire response body is mapped onto RegistrationStart, so its fields
                    // must sit at the top level of the JSON.
                    responseObject.RegistrationStart = parsedSettings.ToObject<RegistrationStart>();
                }

                ParseErrorMessages(responseObject, parsedSettings);
                responseObject.Successful = responseObject.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse registration start response");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
            }

            // A single return after try/catch serves both the success and failure paths. On
            // failure RegistrationStart keeps whatever was assigned before the exception.
            return responseObject;
        }

        private PatientRelationshipsResponse ValidatePatientRelationshipsResponse(string response)
        {
            var responseObject = new PatientRelationshipsResponse();

            try
            {
                Logger.Instance.Debug("Patient relationship response: {0}", response);

                var parsedSettings = JObject.Parse(response);
                // Only the "RelationshipTypes" property is read. Json.NET's indexer yields null
                // for a missing key, in which case RelationshipTypes keeps its default value.
                var relationships = parsedSettings["RelationshipTypes"];
                if (relationships != null)
                {
                    responseObject.RelationshipTypes = relationships.ToObject<List<Relationship>>();
                }

                ParseErrorMessages(responseObject, parsedSettings);
                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse patient relationship response");
                // The catch returns a new response object, so relationships parsed before the
                // failure are not returned.
                var failedResponse = new PatientRelationshipsResponse();
                failedResponse.Successful = false;
                failedResponse.AddMessage(ParseResponseException);
                return failedResponse;
            }
        }
        private VerifyEligibilityResponse ValidatePatientRegistrationResponse(string response)
        {
            var responseObject = new VerifyEligibilityResponse();

            try
            {
                Logger.Instance.Debug("Patient registration: {0}", response);

                var parsedSettings = JObject.Parse(response);
                // As with registration start, the whole body is mapped into a nested
                // NewUserEligibility property rather than the response wrapper.
                responseObject.NewUserEligibility= parsedSettings.ToObject<NewUserEligibility>();

                ParseErrorMessages(responseObject, parsedSettings);
                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse patient registration response");
                // A fresh object is returned on failure, discarding any NewUserEligibility already
                // assigned.
                var failedResponse = new VerifyEligibilityResponse();
                failedResponse.Successful = false;
                failedResponse.AddMessage(ParseResponseException);
                return failedResponse;
            }
        }
        private EmailAddressExistsResponse ValidateEmailAddressExistsResponse(string response)
        {
            var responseObject = new EmailAddressExistsResponse();

            try
            {
                Logger.Instance.Debug("Validate email address response: {0}", response);

                var parsedSettings = JObject.Parse(response);
                // Here the deserialized object replaces the wrapper entirely, unlike the nested
                // mapping used for eligibility.
                responseObject = parsedSettings.ToObject<EmailAddressExistsResponse>();

                ParseErrorMessages(responseObject, parsedSettings);
                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to validate email address response");
                // As in the other fresh-object catches, only Successful = false and the
                // parse-exception message reach the caller.
                var failedResponse = new EmailAddressExistsResponse();
                failedResponse.Successful = false;
                failedResponse.AddMessage(ParseResponseException);
                return failedResponse;
            }
        }
        
        #endregion
    }
}
