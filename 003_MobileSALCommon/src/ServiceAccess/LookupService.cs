/*
 * Sends authenticated lookup and registration requests and turns each raw response body into a
 * typed response object. Each public method creates its own RESTProvider, issues a GET or a JSON
 * POST to an address taken from ServiceConfiguration with the inherited AuthToken, and passes the
 * returned string to a parsing method. Parsing failures are logged and reported as an unsuccessful
 * response carrying the ParseResponseException message, not rethrown.
 */
using System;
using System.Threading.Tasks;
using Mobile.Util.Common.Logging;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.REST;
using RestSharp;
using Newtonsoft.Json;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Requests = Mobile.SAL.Common.DataTransferObjects.Request;
using System.Collections.Generic;
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Lookup service Android.
    /// </summary>
    public class LookupService : AAuthenticateService
    {
        /// <summary>
        /// Initializes a new instance of the LookupService class.
        /// </summary>
        /// <param name="userName">User's name.</param>
        /// <param name="password">User's password.</param> 
        public LookupService(string userName, string password) : base(userName, password) { }


        #region Services

        /// <summary>
        /// Searches medications.
        /// </summary>
        /// <returns>LookupMedicationResponse.</returns>
        /// <param name="searchString">Search string.</param>
		public async Task<LookupMedicationResponse> MedicationSearch(string searchString)
        {
            // A RESTProvider is created for every call, so no connection state is kept between
            // requests on this service.
            var rest = new RESTProvider();
            string response = await rest.GetAsync(ServiceConfiguration.LookupMedicationSearch(searchString), this.AuthToken , null);
            return this.ValidateLookupMedicationSearchResponse(response);
        }
        #endregion


        #region Private Methods

		/// <summary>
		/// The body must be a bare JSON array of medications; an object or other shape makes
		/// DeserializeObject throw and ends in the catch.
		/// </summary>
		private LookupMedicationResponse ValidateLookupMedicationSearchResponse(string response)
        {
            LookupMedicationResponse rsp = new LookupMedicationResponse();

            try
            {
                rsp.Medications = JsonConvert.DeserializeObject<List<Medication>>(response);
                // No server error messages are parsed on this path, so Successful depends only on
                // what Messages already holds on the new response object.
                rsp.Successful = rsp.Messages.Count < 1;
           
                return rsp;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get medications");

                // A fresh object replaces rsp, so any medications read before the failure are not
                // returned.
                rsp = new LookupMedicationResponse {Successful = false };
                rsp.AddMessage(ParseResponseException,null);

                return rsp;

            }

        }
        #endregion

        /// <summary>
        /// Gets registration options.
		/// </summary>
        /// <returns>RegistrationOptionsResponse.</returns>
        public async Task<RegistrationOptionsResponse> GetRegistrationOptions()
        {            
            var rest = new RESTProvider();
            string response = await rest.GetAsync(ServiceConfiguration.GetRegistrationOptions, this.AuthToken, null);
            return ValidateRegistrationOptionsResponse(response);
        }

        /// <summary>
        /// Adds the patient.
        /// </summary>
        /// <returns>AddPatientResponse.</returns>
        /// <param name="registrationInfo">Registration information.</param>
        public async Task<AddPatientResponse> AddPatient(CreateRegistration registrationInfo)
        {
			// The whole CreateRegistration object becomes the request body, serialized with
			// default Newtonsoft settings.
			string sendRegistration = JsonConvert.SerializeObject(registrationInfo);

			var rest = new RESTProvider();
            string response = await rest.PostAsync(ServiceConfiguration.CreateRegistration, sendRegistration, this.AuthToken, true, "application/json", null);
            return this.ValidateCreateRegistrationResponse(response);
        }

        private RegistrationOptionsResponse ValidateRegistrationOptionsResponse(string response)
        {
			RegistrationOptionsResponse rsp = new RegistrationOptionsResponse();
            try
            {
                // The body is read twice: once into the typed response and once as a JObject that
                // ParseErrorMessages reads into rsp, so a body that is not a JSON object fails
                // here.
                rsp = JsonConvert.DeserializeObject<RegistrationOptionsResponse>(response);
                ParseErrorMessages(rsp, Newtonsoft.Json.Linq.JObject.Parse(response));

                // Successful is true only when Messages is empty, e.g. zero messages gives true
                // and one gives false.
                rsp.Successful = rsp.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get registration options");
                // rsp can be null when DeserializeObject returned null for an empty or literal
                // null body, which also makes JObject.Parse throw; if only the later steps failed,
                // the deserialized data stays on rsp.
                if (rsp == null)
                    rsp = new RegistrationOptionsResponse();
                rsp.Successful = false;
                rsp.AddMessage(ParseResponseException,null);
            }
            return rsp;
        }

        private AddPatientResponse ValidateCreateRegistrationResponse(string response) {
			AddPatientResponse rsp = new AddPatientResponse();
			try
			{
				// Same two-pass parse as the registration options path.
				rsp = JsonConvert.DeserializeObject<AddPatientResponse>(response);
                ParseErrorMessages(rsp, Newtonsoft.Json.Linq.JObject.Parse(response));

                rsp.Successful = rsp.Messages.Count < 1;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to get register patient");
				if (rsp == null)
					rsp = new AddPatientResponse();
				rsp.Successful = false;
				rsp.AddMessage(ParseResponseException,null);
			}
			return rsp;
		}

        /// <summary>
        /// Searches for PCP's.
		/// </summary>
		/// <param name="searchString">Search Terms.</param>
        /// <returns>PrimaryCarePhysicianSearchResponse.</returns>
        public async Task<PrimaryCarePhysicianSearchResponse> PcpSearch(string searchString)
        {
            var rest = new RESTProvider();
            string response = await rest.GetAsync(ServiceConfiguration.PrimaryCarePhysicianSearch(searchString), this.AuthToken, null);
            // Parsing here goes through the inherited generic ValidateResponse rather than a
            // method of this class.
            return this.ValidateResponse<PrimaryCarePhysicianSearchResponse>(response);
        }
    }
}
