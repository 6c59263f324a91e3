/*
 * Gives typed access to the pharmacy and prescription web endpoints. Each public method either
 * builds a URL through ServiceConfiguration or serializes a request object to compact JSON. It
 * then sends the call on a new RESTProvider with the AuthToken inherited from
 * AAuthenticateService, and passes the raw reply string to a validator. The pharmacy validators
 * parse the JSON with JObject, map it to a typed response, and gather server errors through
 * ParseErrorMessages. They mark the result successful only when no messages were collected. If
 * parsing fails, they log the error and return an unsuccessful response instead of throwing; the
 * prescription calls use the inherited ValidateGenericResponse instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.REST;
using Mobile.VELTALOR.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mobile.SAL.Common.ServiceAccess
{
	/// <summary>
	/// Responsible for pharmacy search.
	/// </summary>
	public class PharmacyService : AAuthenticateService
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PharmacyService"/> class.
		/// </summary>
		/// <param name="userName">User name.</param>
		/// <param name="password">Password.</param>
		public PharmacyService(string userName, string password)
			: base(userName, password)
		{
		}

		/// <summary>
		/// Search for pharmacies
		/// </summary>
		/// <returns>The pharmacy search response.</returns>
		/// <param name="searchSelection">Search selection.</param>
		/// <param name="filterType">Filter type.</param>
		/// <param name="radius">Radius.</param>
		/// <param name="searchParams">Search parameters.</param>
		/// <param name="visitState">Visit state.</param>
		public async Task<PharmacySearchResponse> Search(PharmacySearchSelection searchSelection, PHARMACY_FILTER_BY_TYPE filterType, string radius, List<string> searchParams, string visitState = null)
		{
			// All search inputs go into the query URL rather than a body; visitState defaults to
			// null and is forwarded unchanged.
			string url = ServiceConfiguration.PharmacySearchUrl(searchSelection, filterType, radius, searchParams, visitState);
			RESTProvider provider = new RESTProvider();

			// A new RESTProvider is created per call, as in every public method here, and the
			// inherited AuthToken is sent with the GET.
			string json = await provider.GetAsync(url, AuthToken);
			// Malformed reply text does not throw out of Search; the validator converts it into an
			// unsuccessful PharmacySearchResponse.
			PharmacySearchResponse response = ValidatePharmacySearchResponse(json);

			return response;
		}

		/// <summary>
		/// Gets the patient pharmacies.
		/// </summary>
		/// <returns>The patient pharmacies.</returns>
		/// <param name="patientIdEncrypted">Patient identifier encrypted.</param>
		public async Task<PatientPharmacyResponse> GetPatientPharmacies(string patientIdEncrypted)
		{
			// The body carries only the encrypted patient id, and Formatting.None keeps the JSON
			// on one line.
			var request = new GetPatientPharmaciesRequest { PatientIdEncrypted = patientIdEncrypted };
			string json = JsonConvert.SerializeObject(request, Formatting.None);
			RESTProvider provider = new RESTProvider();
			// PatientPharmacyList is a fixed endpoint, so the patient is identified solely by the
			// posted body, unlike the URL-based calls below.
			var results = await provider.PostAsync(ServiceConfiguration.PatientPharmacyList, json, this.AuthToken);
			var response = ValidatePatientPharmacyResponse(results);

			return response;
		}

		/// <summary>
		/// Associates the patient to pharmacy.
		/// </summary>
		/// <returns>The patient to pharmacy response.</returns>
		/// <param name="patientIdEncrypted">Patient identifier encrypted.</param>
		/// <param name="pharmacy">Pharmacy.</param>
		public async Task<AssociatePatientToPharmacyResponse> AssociatePatientToPharmacy(String patientIdEncrypted, Pharmacy pharmacy)
		{
			// The whole Pharmacy object is serialized into the request, so every property it
			// exposes to Json.NET is posted.
			var request = new AssociatePatientToPharmacyRequest { Pharmacy = pharmacy, PatientIdEncrypted = patientIdEncrypted };
			string json = JsonConvert.SerializeObject(request, Formatting.None);
			RESTProvider provider = new RESTProvider();
			var results = await provider.PostAsync(ServiceConfiguration.PatientPharmacyAdd, json, this.AuthToken);
			var response = ValidateAssociatePatientToPharmacy(results);

			return response;
		}

		/// <summary>
		/// Deletes the patient pharmacy.
		/// </summary>
		/// <returns>The patient pharmacy.</returns>
		/// <param name="patientIdEncrypted">Patient identifier encrypted.</param>
		/// <param name="pharmacyId">Pharmacy identifier.</param>
		public async Task<DeletePatientPharmacyResponse> DeletePatientPharmacy(string patientIdEncrypted, long pharmacyId)
		{
			// The pharmacy is identified by its numeric id alone, paired with the encrypted
			// patient id in the POST body.
			var request = new DeletePatientPharmacyRequest { PharmacyId = pharmacyId, PatientIdEncrypted = patientIdEncrypted };
			string json = JsonConvert.SerializeObject(request, Formatting.None);
			RESTProvider provider = new RESTProvider();
			var results = await provider.PostAsync(ServiceConfiguration.PatientPharmacyDelete, json, this.AuthToken);
			var response = ValidateDeletePatientPharmacy(results);

			return response;
		}

        /// <summary>
        /// Gets the pharmacy info for a state.
        /// </summary>
        /// <returns>The state pharmacy info.</returns>
        /// <param name="stateAbbreviation">State abbreviation.</param>
        public async Task<PharmacyStateInfoGetResponse> PharmacyStateInfo(string stateAbbreviation)
        {
            RESTProvider provider = new RESTProvider();

            // The state abbreviation becomes part of the URL; only the Pharmacies field of the
            // reply is read by the validator.
            string json = await provider.GetAsync(ServiceConfiguration.PharmacyStateInfoForState(stateAbbreviation), AuthToken);
            PharmacyStateInfoGetResponse response = ValidatePharmacyStateInfoResponse(json);

            return response;
		}

		/// <summary>
		/// Submits the prescriptions.
		/// </summary>
		/// <returns>The submit.</returns>
		/// <param name="ncpdpID">Ncpdp identifier.</param>
		/// <param name="patientErxId">Patient erx identifier.</param>
		/// <param name="providerErxId">Provider erx identifier.</param>
		/// <param name="providerErxToken">Provider erx token.</param>
		/// <param name="encryptedVisitId">Encrypted visit id.</param>
		/// <param name="pendingPrescriptions">Pending prescriptions.</param>
		public async Task<ServiceResponse> PrescriptionSubmit(string ncpdpID, string patientErxId, string providerErxId,
		                                                      string providerErxToken, string encryptedVisitId, List<PrescriptionPending> pendingPrescriptions)
		{
			// The ncpdpID argument is stored in PatientVisitPharmacyId, so callers pass the
			// pharmacy's NCPDP id under a differently named request field.
			var request = new PrescriptionSubmissionRequest
			{
				PatientVisitPharmacyId = ncpdpID,
				PatientErxId = patientErxId,
				ProviderErxId = providerErxId,
				ProviderErxToken = providerErxToken,
				VisitId = encryptedVisitId,
				PendingPrescriptions = pendingPrescriptions,
			};

			string json = JsonConvert.SerializeObject(request, Formatting.None);
			RESTProvider provider = new RESTProvider();

			var results = await provider.PostAsync(ServiceConfiguration.PrescriptionSubmit, json, AuthToken);
			// Unlike the pharmacy calls, this reply is checked by the base class's generic
			// validator rather than a private one in this class.
			ServiceResponse response = ValidateGenericResponse(results);

			return response;
		}

		/// <summary>
		/// Passes the unsubmitted prescriptions.
		/// </summary>
		/// <returns>The pass unsubmitted prescriptions.</returns>
		/// <param name="encryptedVisitId">Encrypted visit id.</param>
		/// <param name="pendingPrescriptions">Pending prescriptions.</param>
		public async Task<ServiceResponse> PrescriptionPassUnsubmittedPrescriptions(string encryptedVisitId, List<PrescriptionPendingForDdi> pendingPrescriptions)
		{
			// Only the prescriptions go in the body; the visit id is placed in the URL built just
			// below.
			var request = new PrescriptionPassUnsubmittedPrescriptionsRequest
			{
				PendingPrescriptions = pendingPrescriptions,
			};

			string json = JsonConvert.SerializeObject(request, Formatting.None);
			RESTProvider provider = new RESTProvider();
			// The encrypted visit id is part of the endpoint path, so the same body can target
			// different visits.
			string url = ServiceConfiguration.PrescriptionPendingForDdi(encryptedVisitId);

			var results = await provider.PostAsync(url, json, AuthToken);
			ServiceResponse response = ValidateGenericResponse(results);

			return response;
		}

		/// <summary>
		/// Removes a saved prescription.
		/// </summary>
		/// <returns>The prescription remove.</returns>
		/// <param name="providerErxId">Provider erx identifier.</param>
		/// <param name="savedPrescriptionId">Saved prescription identifier.</param>
		public async Task<ServiceResponse> SavedPrescriptionRemove(String providerErxId, String savedPrescriptionId)
		{
			RESTProvider provider = new RESTProvider();

			String url = ServiceConfiguration.SavedPrescriptionRemove(providerErxId, savedPrescriptionId);
			// DELETE sends no body (null); both ids travel in the URL built above.
			string responseString = await provider.DeleteAsync(url, null, AuthToken);
			var response = this.ValidateGenericResponse(responseString);

			return response;
		}

        /// <summary>
        /// Unlike the other validators, this one does not deserialize the whole object: it copies
        /// just the Pharmacies field and leaves every other field at its default. The catch block
        /// returns this same instance, so anything assigned before a failure stays on it.
        /// </summary>
        private PharmacyStateInfoGetResponse ValidatePharmacyStateInfoResponse(string response)
        {
            PharmacyStateInfoGetResponse serviceResponse = new PharmacyStateInfoGetResponse();

            try
            {
                Logger.Instance.Debug("Pharmacy state info response: {0}", response);

                // JObject.Parse throws for text that is not a JSON object, such as an array or
                // malformed JSON, and control then moves to the catch block.
                JObject responseJson = JObject.Parse(response);

                var pharmaciesToken = responseJson["Pharmacies"];
                // The indexer yields null when the key is absent; IsJTokenNull is used so a
                // missing Pharmacies key leaves the list unset instead of failing.
                if (!IsJTokenNull(pharmaciesToken))
                {
                    serviceResponse.Pharmacies = pharmaciesToken.ToObject<List<PharmacyBrief>>();
                }

                ParseErrorMessages(serviceResponse, responseJson);

                // Success is derived from the message count: zero collected messages gives true,
                // and one or more gives false, whatever else the reply held.
                serviceResponse.Successful = serviceResponse.Messages.Count < 1;

                return serviceResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse pharmacy state info response.");
                serviceResponse.Successful = false;
                // The failure is reported to the caller as a message on the response, so callers
                // see Successful false plus ParseResponseException text rather than an exception.
                serviceResponse.AddMessage(ParseResponseException, null, true);
                return serviceResponse;
            }
        }

        /// <summary>
        /// Validates the delete patient pharmacy.
        /// </summary>
        /// <returns>The delete patient pharmacy.</returns>
        /// <param name="response">Response.</param>
        private DeletePatientPharmacyResponse ValidateDeletePatientPharmacy(string response)
        {
            // This instance is replaced by ToObject below whenever parsing succeeds, so its
            // defaults only matter if deserialization is skipped.
            var serviceResponse = new DeletePatientPharmacyResponse();

            try
            {
                Logger.Instance.Debug("Delete patient pharmacy: {0}", response);

                JObject responseJson = JObject.Parse(response);

                if (responseJson != null)
                {
                    // ToObject maps the JSON keys onto DeletePatientPharmacyResponse properties;
                    // ParseErrorMessages then reads errors from the same JObject into that new
                    // object.
                    serviceResponse = responseJson.ToObject<DeletePatientPharmacyResponse>();
                }

                ParseErrorMessages(serviceResponse, responseJson);

                // As in the other validators, Successful is overwritten here, so any value
                // deserialized from the reply is ignored.
                serviceResponse.Successful = serviceResponse.Messages.Count < 1;

                return serviceResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse associate pharmacy to patient response");
                // A fresh response is built here rather than reusing serviceResponse, so partially
                // deserialized data never reaches the caller on failure.
                var returnResponse = new DeletePatientPharmacyResponse { Successful = false };
                returnResponse.AddMessage(ParseResponseException, null, true);
                return returnResponse;
            }
        }

        /// <summary>
        /// Validates the associate patient to pharmacy.
        /// </summary>
        /// <returns>The associate patient to pharmacy.</returns>
        /// <param name="response">Response.</param>
        private AssociatePatientToPharmacyResponse ValidateAssociatePatientToPharmacy(string response)
        {
            // The empty Pharmacies list set next belongs to this first instance, which ToObject
            // replaces when parsing succeeds.
            var serviceResponse = new AssociatePatientToPharmacyResponse();

            serviceResponse.Pharmacies = new List<Pharmacy>();
            try
            {
                Logger.Instance.Debug("Associate patient to pharmacy response: {0}", response);

                JObject responseJson = JObject.Parse(response);

                if (responseJson != null)
                {
                    // After this assignment Pharmacies holds whatever deserialization produced,
                    // not the empty list created above.
                    serviceResponse = responseJson.ToObject<AssociatePatientToPharmacyResponse>();
                }

                ParseErrorMessages(serviceResponse, responseJson);

                serviceResponse.Successful = serviceResponse.Messages.Count < 1;

                return serviceResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse associate pharmacy to patient response");
                // The error-path response is new, so its Pharmacies is not the empty list created
                // at the top of the method.
                var returnResponse = new AssociatePatientToPharmacyResponse { Successful = false };
                returnResponse.AddMessage(ParseResponseException, null, true);
                return returnResponse;
            }
        }

        /// <summary>
        /// Validates the pharmacy search response.
        /// </summary>
        /// <returns>The pharmacy search response.</returns>
        /// <param name="response">Response.</param>
        private PharmacySearchResponse ValidatePharmacySearchResponse(string response)
        {
            var serviceResponse = new PharmacySearchResponse();
            // As with the associate call, this list lasts only until ToObject swaps in the
            // deserialized response.
            serviceResponse.Pharmacies = new List<Pharmacy>();

            try
            {
                Logger.Instance.Debug("Search Pharmacy response: {0}", response);

                JObject responseJson = JObject.Parse(response);

                if (responseJson != null)
                {
                    // The entire search reply, including the pharmacy list, is mapped in one step
                    // onto PharmacySearchResponse.
                    serviceResponse = responseJson.ToObject<PharmacySearchResponse>();
                }

                ParseErrorMessages(serviceResponse, responseJson);

                // For example, a reply whose errors produce two messages yields Successful false
                // even when pharmacies were also returned.
                serviceResponse.Successful = serviceResponse.Messages.Count < 1;

                return serviceResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse pharmacy response");
                // Returned after logging, so Search never throws on an unreadable reply; callers
                // must check Successful.
                var returnResponse = new PharmacySearchResponse { Successful = false };
                returnResponse.AddMessage(ParseResponseException, null, true);
                return returnResponse;
            }
        }

        /// <summary>
        /// Validates the patient pharmacy response.
        /// </summary>
        /// <returns>The patient pharmacy response.</returns>
        /// <param name="response">Response.</param>
        private PatientPharmacyResponse ValidatePatientPharmacyResponse(string response)
        {
            var serviceResponse = new PatientPharmacyResponse();
            // The list initialization follows the same pattern as the search validator and is
            // replaced on a successful parse.
            serviceResponse.Pharmacies = new List<Pharmacy>();

            try
            {
                Logger.Instance.Debug("Patient pharmacy response: {0}", response);

                JObject responseJson = JObject.Parse(response);

                if (responseJson != null)
                {
                    // The patient's saved pharmacies come from deserializing the whole reply into
                    // PatientPharmacyResponse.
                    serviceResponse = responseJson.ToObject<PatientPharmacyResponse>();
                }

                ParseErrorMessages(serviceResponse, responseJson);

                serviceResponse.Successful = serviceResponse.Messages.Count < 1;

                return serviceResponse;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse patient pharmacy response");
                // The failure response carries only the parse-error message, with no pharmacy
                // data.
                var returnResponse = new PatientPharmacyResponse { Successful = false };
                returnResponse.AddMessage(ParseResponseException, null, true);
                return returnResponse;
            }
        }

        /// <summary>
        /// Pharmacy search filters
        /// </summary>
        public enum PHARMACY_FILTER_BY_TYPE
        {
            /// <summary>
            /// Passed to Search as filterType and forwarded to
            /// ServiceConfiguration.PharmacySearchUrl to build the query.
            /// </summary>
            ALL,
            RETAIL,
            MAIL_ORDER
        }

        /// <summary>
        /// Pharmacy search.
        /// </summary>
        public enum PHARMACY_SEARCH_SELECTION
        {
            /// <summary>
            /// NONE is the first member, so it is the default value of PHARMACY_SEARCH_SELECTION.
            /// </summary>
            NONE,
            LOCATION,
            ZIP,
            CITY_STATE
        }

        /// <summary>
        /// Pharmacy search selection.
        /// </summary>
        public class PharmacySearchSelection
        {
            /// <summary>
            /// The underscore-prefixed names are the public property names and would also be the
            /// keys if Json.NET serialized this class.
            /// </summary>
            public PHARMACY_SEARCH_SELECTION _type { get; set; }
            public string _description { get; set; }

            /// <summary>
            /// Pairs a search kind with its description text; Search receives an instance of this
            /// class and hands it to the URL builder.
            /// </summary>
            public PharmacySearchSelection(PHARMACY_SEARCH_SELECTION type, string description)
            {
                _type = type;
                _description = description;
            }
        }

        /// <summary>
        /// Pharmacy filter by type.
        /// </summary>
        public class PharmacyFilterByType
        {
            public PHARMACY_FILTER_BY_TYPE _type { get; set; }
            public string _description { get; set; }

            /// <summary>
            /// Mirrors PharmacySearchSelection, pairing a filter value with its description text.
            /// </summary>
            public PharmacyFilterByType(PHARMACY_FILTER_BY_TYPE type, string description)
            {
                _type = type;
                _description = description;
            }
        }
    }
}
