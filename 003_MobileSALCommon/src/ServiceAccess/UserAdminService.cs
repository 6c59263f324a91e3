/*
 * Wraps account maintenance calls for the signed-in user: password change, email change and
 * reading security questions. Each public method builds a RESTProvider, sends a GET or JSON POST
 * with the inherited AuthToken, and hands the raw string to a private parser. The list parsers
 * expect a bare JSON array and map it to typed items, while the password parser reads a JSON
 * object and collects error messages. Every parser catches exceptions, logs them and returns a new
 * response marked unsuccessful with the ParseResponseException message, so callers check
 * Successful instead of catching.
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
using Requests = Mobile.SAL.Common.DataTransferObjects.Request;

namespace Mobile.SAL.Common.ServiceAccess
{
    public class UserAdminService : AAuthenticateService
    {
        public UserAdminService(string userName, string password) : base(userName, password)
        { }

        /// <summary>
        /// Updates the password for the current user.
		/// </summary>
		/// <returns>UpdatePasswordResponse.</returns>
        /// <param name="oldPassword">Old password.</param>
        /// <param name="newPassword">New password.</param>
		/// <param name="confirmPassword">Confirm password.</param>
        public async Task<UpdatePasswordResponse> UpdatePassword(string oldPassword, string newPassword, string confirmPassword)
        {
			// The three values are nested under PasswordUpdate inside the request, so the posted
			// JSON is an object with one PasswordUpdate property holding them.
			Requests.PasswordUpdate newPasswordStruct = new Requests.PasswordUpdate { OldPassword = oldPassword, NewPassword = newPassword, ConfirmPassword = confirmPassword };
			Requests.UpdatePasswordRequest request = new Requests.UpdatePasswordRequest { PasswordUpdate = newPasswordStruct };
			string sendRequest = JsonConvert.SerializeObject(request);

			var rest = new RESTProvider();
            string response = await rest.PostAsync(ServiceConfiguration.UpdatePassword, sendRequest, this.AuthToken, true, "application/json", null);
            return ValidateUpdatePasswordResponse(response);
        }

        /// <summary>
        /// Gets the list of security questions allowed.
        /// </summary>
        /// <returns>PatientSecurityQuestionsResponse.</returns>
		public async Task<PatientSecurityQuestionsResponse> GetSecurityQuestions()
        {
            var rest = new RESTProvider();
			// The list of allowed questions is fetched with a POST whose body is null.
			string sendRequestBody = null;
			string response = await rest.PostAsync(ServiceConfiguration.LookupSecurityQuestionList, sendRequestBody, this.AuthToken, true, "application/json", null);
            return ValidatePatientSecurityQuestionsResponse(response);
        }

        /// <summary>
        /// Gets the user's security questions.
        /// </summary>
        /// <returns>GetUserSecurityQuestionsResponse.</returns>
        public async Task<GetUserSecurityQuestionsResponse> GetUserSecurityQuestions()
        {
            var rest = new RESTProvider();
            string response = await rest.GetAsync(ServiceConfiguration.GetUserSecurityQuestions, this.AuthToken, null);
            return ValidateUserSecurityQuestionsResponse(response);
        }

        /// <summary>
        /// Updates the email address for the current user.
        /// </summary>
        /// <returns>ServiceResponse.</returns>
        /// <param name="email">New email address.</param>
        public async Task<ServiceResponse> UpdateEmail(string email)
        {
			UpdateEmail updateEmailStruct = new UpdateEmail { EmailAddress = email };
			UpdateEmailRequest request = new UpdateEmailRequest { UpdateEmail = updateEmailStruct };
			string sendRequest = JsonConvert.SerializeObject(request);

			var rest = new RESTProvider();
            string response = await rest.PostAsync(ServiceConfiguration.UpdateEmail, sendRequest, this.AuthToken, true, "application/json", null);
            // The reply is read by the inherited ValidateGenericResponse, so only the base
            // ServiceResponse fields are returned.
            return ValidateGenericResponse(response);
        }

        #region Private helper methods

		private PatientSecurityQuestionsResponse ValidatePatientSecurityQuestionsResponse(string response)
        {
			PatientSecurityQuestionsResponse rsp = new PatientSecurityQuestionsResponse();

            try
            {
                Logger.Instance.Debug("Patient security questions response: {0}", response);

                // A JSON object or invalid text makes JArray.Parse throw, which returns an
                // unsuccessful response from the catch.
                JArray jArray = JArray.Parse(response);
                if (jArray != null)
                {
                    rsp.SecurityQuestions = jArray.ToObject<List<SecurityQuestion>>();
                    rsp.Successful = true;
                }
                else
                {
                    rsp.Successful = false;
                }

                return rsp;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse patient security questions response");

				// A new object replaces rsp, so questions mapped before the failure are dropped.
				rsp = new PatientSecurityQuestionsResponse { Successful = false };
                rsp.AddMessage(ParseResponseException,null);

                return rsp;
            }
            
        }

        private GetUserSecurityQuestionsResponse ValidateUserSecurityQuestionsResponse(string response)
        {
            GetUserSecurityQuestionsResponse rsp = new GetUserSecurityQuestionsResponse();

            try
            {
                Logger.Instance.Debug("GetUserSecurityQuestions response: {0}", response);

                // Expects the user's questions as a bare JSON array, mapped item by item to
                // UserSecurityQuestion.
                JArray jArray = JArray.Parse(response);
                if (jArray != null)
                {
                    rsp.UserSecurityQuestions = jArray.ToObject<List<UserSecurityQuestion>>();
                    rsp.Successful = true;
                }
                else
                {
                    rsp.Successful = false;
                }

                return rsp;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse GetUserSecurityQuestions response");

                // As with the allowed-questions parser, the catch discards partial data and
                // returns only the failure flag and message.
                rsp = new GetUserSecurityQuestionsResponse { Successful = false };
                rsp.AddMessage(ParseResponseException,null);

                return rsp;
            }
        }

		private UpdatePasswordResponse ValidateUpdatePasswordResponse(string response)
		{
			UpdatePasswordResponse rsp = new UpdatePasswordResponse();

			try
			{
				// Logs the server reply only; the passwords sent are not written here.
				Logger.Instance.Debug("UpdatePassword response: {0}", response);

				JObject jObject = JObject.Parse(response);
				// A missing PasswordWasUpdate key gives a null token, and false is passed as the
				// fallback for that case.
				rsp.PasswordWasUpdate = this.GetBoolFromJToken(jObject["PasswordWasUpdate"], false);
                this.ParseErrorMessages(rsp, jObject);

                // Successful and PasswordWasUpdate are set separately, so a response can report no
                // error messages while PasswordWasUpdate is still false.
                rsp.Successful = rsp.Messages.Count < 1;
				return rsp;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to parse UpdatePassword response");

				// Any exception, including a body that is not a JSON object, yields a fresh
				// response with PasswordWasUpdate left at its default.
				rsp = new UpdatePasswordResponse { Successful = false };
                rsp.AddMessage(ParseResponseException,null);

				return rsp;
			}

		}
        #endregion
    }
}
