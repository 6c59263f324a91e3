/*
 * Sends patient-profile requests to REST endpoints and turns their JSON replies into typed
 * response objects: contact info, medical details, demographics, primary care physician,
 * insurance, dependents, profile pictures, security questions, service codes and Tyto pairing. A
 * public method copies its arguments into a request object, serializes it with JsonConvert, and
 * sends it through a new RESTProvider to a ServiceConfiguration endpoint with AuthToken. Some GET,
 * DELETE and body-less POST calls skip the request object. A validator then parses the reply with
 * JObject and sets Successful only when no messages were recorded. It turns parse failures into a
 * failed response instead of throwing, but exceptions from the RESTProvider calls themselves are
 * not caught and reach the awaiting caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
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
    /// Holds no mutable fields of its own, only two constants. Every method builds its own
    /// RESTProvider, so overlapping awaits on one instance share nothing in this class except
    /// AuthToken, which every request sends.
    /// </summary>
    public class PatientDetailService : AAuthenticateService
    {
        /// <summary>
        /// Sent as PatientSyncOrigin by UpdateContactInfo to mark whether a contact update comes
        /// from profile creation or from a later edit. These two values are the only origins this
        /// class sends.
        /// </summary>
        private const string PATIENT_SYNC_ORIGIN_PROFILE_CREATION = "PatientProfileCreation";
        private const string PATIENT_SYNC_ORIGIN_PROFILE_UPDATE = "PatientProfileUpdate";

        /// <summary>
        /// The credentials go straight to the AAuthenticateService constructor. Nothing is checked
        /// here, and no request is sent until one of the methods is awaited.
        /// </summary>
        public PatientDetailService(string userName, string password)
           : base(userName, password)
        {
        }

        public async Task<PatientContactInfoResponse> ContactInfo(string patientIdEncrypted)
        {
            // The encrypted patient id travels in the POST body, not the URL. Details uses the
            // same PatientDetailsRequest shape, and only the endpoint differs between the two.
            var request = new PatientDetailsRequest
            {
                PatientIdEncrypted = patientIdEncrypted
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            // A new provider is made for each call, as in every method here; none is kept or
            // reused between calls.
            RESTProvider restProvider = new RESTProvider();

            // basicAuthentication is true on every POST in this class, alongside the token, while
            // the GET and DELETE calls pass only the token.
            string response = await restProvider.PostAsync(
                ServiceConfiguration.PatientDetailContactInfo,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            // A malformed reply does not throw out of the validator; it comes back with Successful
            // false and ParseResponseException in Messages.
            return ValidatePatientContactInfoResponse(response);
        }

        public async Task<PatientContactInfoResponse> UpdateContactInfo(PatientContact patient, bool isPatientCreation)
        {
            // isPatientCreation true sends "PatientProfileCreation" and false sends
            // "PatientProfileUpdate".
            var profileOrigin = isPatientCreation
                ? PATIENT_SYNC_ORIGIN_PROFILE_CREATION
                : PATIENT_SYNC_ORIGIN_PROFILE_UPDATE;

            // Every listed field is copied whether or not it changed, and a null on patient is
            // copied as null. patient itself must not be null, or the first property read throws
            // NullReferenceException before any request is built.
            var request = new UpdateContactInfoRequest
            {
                Address1 = patient.Address1,
                Address2 = patient.Address2,
                AddressId = patient.AddressId,
                City = patient.City,
                EmailAddress = patient.EmailAddress,
                Gender = patient.Gender,
                IsHearingImpaired = patient.IsHearingImpaired,
                PatientLanguageId = patient.PatientLanguageId,
                HomePhone = patient.HomePhone,
                HomePhoneId = patient.HomePhoneId,
                MobilePhone = patient.MobilePhone,
                MobilePhoneId = patient.MobilePhoneId,
                PatientIdEncrypted = patient.PatientIdEncrypted,
                State = patient.State,
                UserIdEncrypted = patient.UserIdEncrypted,
                StatedHeight = patient.StatedHeight,
                StatedWeight = patient.StatedWeight,
                ZipCode = patient.ZipCode,
                // Contact Sync Inbound Parameters
                PatientSyncOrigin = profileOrigin
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.PatientDetailUpdateContactInfo,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            // The update reply is mapped into the same PatientContactInfoResponse type that the
            // plain ContactInfo read returns.
            return ValidateUpdateContactInfoResponse(response);
        }

        public async Task<CustomDemographicsResponse> UpdateCustomDemographics(string patientIdEncrypted, List<DemographicAnswer> demographicAnswers)
        {
            // The patient id goes into the URL through ServiceConfiguration.CustomDemographics, so
            // the body carries only the answers. GetCustomDemographics reads from the same URL
            // builder.
            var request = new UpdateCustomDemographicsRequest
            {
                Answers = demographicAnswers
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.CustomDemographics(patientIdEncrypted),
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            // This is a separate validator from the GET path, but it maps into the same
            // CustomDemographicsResponse type and sets Successful by the same message count.
            return ValidateUpdateCustomDemographicsResponse(response);
        }

        public async Task<PatientDetailsResponse> Details(string patientIdEncrypted)
        {
            // Medical details are fetched with a POST whose body holds the id. The reply goes
            // through ValidatePatientDetailsResponse, which maps the whole JSON object.
            var request = new PatientDetailsRequest
            {
                PatientIdEncrypted = patientIdEncrypted
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.PatientDetailMedicalDetails,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            return ValidatePatientDetailsResponse(response);
        }

        public async Task<PatientDetailsResponse> Update(
            string patientIdEncrypted, 
            bool hasMedications,
            bool hasMedicationAllergies,
            bool hasMedicalConditions,
            List<Medication> meds,
            List<Allergy> allergies,
            List<MedicalCondition> conditions,
            List<SocialHistoryQuestion> socialHistory = null)
        {
            // The has* flags decide whether each list is sent as given or replaced by an empty
            // list. For example, hasMedications false with meds holding three entries sends an
            // empty medication list, so a cleared flag wins over stale list contents. With the
            // flag true, the list goes as passed, including a null list.
            var medications = hasMedications ? meds : new List<Medication> { };
            var medAllergies = hasMedicationAllergies ? allergies : new List<Allergy> { };
            var medConditions = hasMedicalConditions ? conditions : new List<MedicalCondition> { };

            // This stays null when socialHistory is null, so the request then carries a null
            // SocialHistory. An empty list instead yields a new SocialHistory holding only its
            // default values.
            SocialHistory dorvoraSocialHistory = null;
            if (socialHistory != null)
            {
                dorvoraSocialHistory = new SocialHistory();

                foreach (var question in socialHistory)
                {
                    // The lookup is by exact, case-sensitive property name, because
                    // BindingFlags.IgnoreCase is not included, and only public instance properties
                    // are found. A question whose SocialHistoryId matches no such property is
                    // skipped without any message.
                    PropertyInfo prop = dorvoraSocialHistory.GetType().GetProperty(question.SocialHistoryId, BindingFlags.Public | BindingFlags.Instance);

                    // Read-only properties are skipped as well. If two questions share an id, the
                    // later one's answer overwrites the earlier one.
                    if (null != prop && prop.CanWrite)
                    {
                        // SetValue does no type conversion. If the runtime type of AnswerValue
                        // cannot be assigned to the property, it throws ArgumentException. Nothing
                        // here catches that, so Update fails before any request is sent.
                        prop.SetValue(dorvoraSocialHistory, question.AnswerValue, null);
                    }
                }
            }

            // Only the three lists and the mapped SocialHistory are sent with the id; the has*
            // flags themselves are not part of the request.
            var request = new PatientDetailsUpdateRequest
            {
                PatientIdEncrypted = patientIdEncrypted,
                PatientMedications = medications,
                PatientAllergies = medAllergies,
                PatientMedicalConditions = medConditions,
                SocialHistory = dorvoraSocialHistory
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.PatientDetailUpdateMedicalDetails,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            // An empty or whitespace-only reply counts as success for this update. The Details
            // read always parses its reply.
            return ValidatePatientDetailsUpdateResponse(response);
        }

        public async Task<GetPatientSettingsResponse> GetPatientSettings()
        {
            // This read needs no patient id. The only caller-specific value sent is AuthToken.
            RESTProvider restProvider = new RESTProvider();

            var response = await restProvider.GetAsync(ServiceConfiguration.SettingsPatient, AuthToken);
            // The whole reply object is mapped into PatientSettings rather than into the response
            // type itself; see ValidatePatientSettingsResponse.
            return ValidatePatientSettingsResponse(response);
        }

        public async Task<CustomDemographicsResponse> GetCustomDemographics(string patientIdEncrypted)
        {
            RESTProvider restProvider = new RESTProvider();

            // This reads the same URL that UpdateCustomDemographics posts to, built from the same
            // patient id.
            var response = await restProvider.GetAsync(ServiceConfiguration.CustomDemographics(patientIdEncrypted), AuthToken);
            return ValidateCustomDemographicsResponse(response);
        }

        public async Task<PatientLanguagesResponse> GetLanguages()
        {
            RESTProvider restProvider = new RESTProvider();

            var response = await restProvider.GetAsync(ServiceConfiguration.PatientDetailLanguages, AuthToken);
            // A parse failure yields a failed PatientLanguagesResponse with
            // ParseResponseException, not an exception.
            return ValidatePatientLanguagesResponse(response);
        }

		public async Task<PatientPcpResponse> GetPcp(string patientIdEncrypted)
		{
	        // Unlike most reads here, the reply goes through the generic
	        // ValidateResponse<PatientPcpResponse> rather than one of the private validators
	        // below.
	        RESTProvider restProvider = new RESTProvider();

            var response = await restProvider.GetAsync(ServiceConfiguration.PatientPrimaryCarePhysician(patientIdEncrypted), AuthToken);
            return ValidateResponse<PatientPcpResponse>(response);
		}

        /// <summary>
        /// Saves PCP from search in UpdatePCP.
        /// </summary>
        /// <param name="pcp">Pcp.</param>
        /// <param name="patientIdEncrypted">Patient id encrypted.</param>
        /// <returns>PatientPcpResponse</returns>
        public async Task<ServiceResponse> SavePcpFromSearch(PrimaryCarePhysician pcp, string patientIdEncrypted)
        {
            // Only PrimaryPhysicianId is taken from pcp and the rest of the object is ignored. The
            // patient id travels in the URL. pcp must not be null, or reading its id throws.
            var request = new PcpFromSearchSaveRequest
            {
                PrimaryPhysicianId = pcp.PrimaryPhysicianId
            };

            var jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.PrimaryCarePhysicianSaveFromSearch(patientIdEncrypted),
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            // The reply is validated as PatientPcpResponse and returned through the
            // ServiceResponse return type, so a caller that needs PCP fields has to cast.
            return ValidateResponse<PatientPcpResponse>(response);
        }

        public async Task<ServiceResponse> SavePcpFromManual(
            bool hasPcp, 
            PrimaryCarePhysician pcp, 
            string patientIdEncrypted)
        {
            // Unlike the search path, the whole Physician object and the hasPcp flag go in the
            // body, with the patient id in the body rather than the URL. hasPcp false still sends
            // whatever pcp holds, including null.
            var request = new PcpFromManualSaveRequest
            {
                PatientIdEncrypted = patientIdEncrypted,
                HasPrimaryPhysician = hasPcp,
                Physician = pcp
            };
                
            var jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.PrimaryCarePhysicianSaveFromManual,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);
            
            return ValidateResponse<PatientPcpResponse>(response);
        }

        public async Task<EligibilityAccountsResponse> GetEligibilityAccounts()
        {
	        RESTProvider restProvider = new RESTProvider();

	        // This is a token-only GET, and any parse failure becomes a failed
	        // EligibilityAccountsResponse.
	        var response = await restProvider.GetAsync(ServiceConfiguration.EligibilityAccounts, AuthToken);

			return ValidateEligibilityAccountResponse(response);
        }

        public async Task<VerifyCoreServicesResponse> VerifyCoreServices()
        {
            RESTProvider restProvider = new RESTProvider();
			// This is a token-only GET, and ValidateCoreServicesResponse maps the root of the
			// reply into DorvoraCoreServices.
			var response = await restProvider.GetAsync(ServiceConfiguration.VerifyCoreServices, AuthToken);
            return ValidateCoreServicesResponse(response);
        }

        public async Task<ServiceResponse> UpdateSecurityQuestions(List<UserSecurityQuestion> questions)
        {
            // The question list is sent as given, including null or empty, with no check here on
            // count or content.
            var request = new UpdateSecurityQuestionRequest
            {
                UserSecurityQuestions = questions
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.UpdateUserSecurityQuestions,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            return ValidateUpdateSecurityQuestionsResponse(response);
        }

		public async Task<GetInsuranceInfoResponse> GetInsuranceInfo()
        {
			var provider = new RESTProvider();
			// This GET sends no patient id; compare GetPatientInsuranceInfo, which is keyed by
			// patient.
			var response = await provider.GetAsync(ServiceConfiguration.GetInsuranceInfo, AuthToken);
			return ValidateGetInsuranceInfoResponse(response);
		}

		public async Task<GetPatientRelationshipsResponse> GetPatientRelationships()
		{
	        var provider = new RESTProvider();
	        // The reply is judged by the generic
	        // ValidateResponse<GetPatientRelationshipsResponse>.
	        var response = await provider.GetAsync(ServiceConfiguration.GetPatientRelationships, AuthToken);
	        return ValidateResponse<GetPatientRelationshipsResponse>(response);
		}

		public async Task<GetPatientInsuranceInfoResponse> GetPatientInsuranceInfo(string patientIdEncrypted, bool isRTEInsurnaceEnabled)
        {
			var provider = new RESTProvider();
            // Both the patient id and isRTEInsurnaceEnabled are handed to the URL builder, so the
            // flag affects only the URL. Nothing is posted.
            var response = await provider.GetAsync(ServiceConfiguration.GetPatientInsuranceInfo(patientIdEncrypted, isRTEInsurnaceEnabled), AuthToken);
            return ValidateGetPatientInsuranceInfoResponse(response);
        }

		public async Task<ServiceResponse> AddPatientInsuranceInfo(
            string patientIdEncrypted, string insuranceId, string subscriberId, string subscriberFirstName, string subscriberLastName, 
            DateTime? subscriberDob, string subscriberGroupNumber, string alternateName, string relationshipId,
            string insuranceCardImageDataFront, 
            string insuranceCardImageDataBack)
        {
            // The patient id is in the URL, and the body carries the subscriber data and both card
            // image strings as passed. isRTE and DeleteImage are not set here, so they keep their
            // default values; UpdatePatientInsuranceInfo is the method that fills them.
            var request = new AddPatientInsuranceInfoRequest
            {
                InsuranceId = insuranceId,
                SubscriberId = subscriberId,
                SubscriberFirstName = subscriberFirstName,
                SubscriberLastName = subscriberLastName,
                SubscriberDateOfBirth = subscriberDob,
                SubscriberGroupNumber = subscriberGroupNumber,
                AlternateInsuranceName = alternateName,
                RelationshipToSubscriberId = relationshipId,
                InsuranceCardImageDataFront = insuranceCardImageDataFront,
                InsuranceCardImageDataBack = insuranceCardImageDataBack
            };

            var jsonRequest = JsonConvert.SerializeObject(request);

			var provider = new RESTProvider();

            // The literal true is the basicAuthentication argument, given by position where other
            // calls name it.
            var response = await provider.PostAsync(ServiceConfiguration.AddPatientInsuranceInfo(patientIdEncrypted), jsonRequest, AuthToken, true);
			return ValidateAddInsuranceInfoResponse(response);
        }

		public async Task<ServiceResponse> DeletePatientInsuranceInfo(string patientIdEncrypted, string patientInsuranceId)
		{
			var provider = new RESTProvider();
			// Both ids go into the URL and the DELETE carries a null body. The reply is judged
			// only by the error messages found in it.
			var response = await provider.DeleteAsync(ServiceConfiguration.DeletePatientInsuranceInfo(patientIdEncrypted, patientInsuranceId), null, AuthToken);
			return ValidateDeleteInsuranceInfoResponse(response);
        }

		public async Task<UpdatePatientRetailInsuranceResponse> UpdatePatientInsuranceInfo(
            string patientIdEncrypted, string patientInsuranceId, string insuranceId, string subscriberId, 
            string subscriberFirstName, string subscriberLastName, DateTime? subscriberDateOfBirth, 
            string subscriberGroupNumber, 
            string alternateInsuranceName, 
            bool isRTE, 
            string relationshipId,
            bool isInsuranceCardImageDeleted,
            string insuranceCardImageDataFront, 
            string insuranceCardImageDataBack)
        {
            // This reuses AddPatientInsuranceInfoRequest and also sets isRTE and DeleteImage.
            // isInsuranceCardImageDeleted maps to DeleteImage, separately from the two image
            // strings, which are still sent as given.
            var request = new AddPatientInsuranceInfoRequest
            {
                InsuranceId = insuranceId,
                SubscriberId = subscriberId,
                SubscriberFirstName = subscriberFirstName,
                SubscriberLastName = subscriberLastName,
                SubscriberDateOfBirth = subscriberDateOfBirth,
                SubscriberGroupNumber = subscriberGroupNumber,
                AlternateInsuranceName = alternateInsuranceName,
                isRTE = isRTE,
                RelationshipToSubscriberId = relationshipId,
                DeleteImage = isInsuranceCardImageDeleted,
                InsuranceCardImageDataFront = insuranceCardImageDataFront,
                InsuranceCardImageDataBack = insuranceCardImageDataBack
            };

            var jsonRequest = JsonConvert.SerializeObject(request);

            var provider = new RESTProvider();

            // Both ids are in the URL, and the reply is judged by the generic
            // ValidateResponse<UpdatePatientRetailInsuranceResponse>.
            var response = await provider.PostAsync(ServiceConfiguration.UpdatePatientInsuranceInfo(patientIdEncrypted, patientInsuranceId), jsonRequest, AuthToken, true);
            return ValidateResponse<UpdatePatientRetailInsuranceResponse>(response);
        }

		public async Task<UseSavedOrNewInsuranceInfoResponse> UseSavedOrNewInsurance(
			string visitIdEncrypted, string patientInsuranceId, string insuranceId, string subscriberId, bool? saveInsurance,
            string subscriberFirstName, string subscriberLastName, DateTime? subscriberDateOfBirth,
            string subscriberGroupNumber,
            string alternateInsuranceName,
            string relationshipId,
            string insuranceCardImageDataFront,
            string insuranceCardImageDataBack)
		{
			// The URL is keyed by the visit, not the patient. The chosen saved insurance is named
			// by PatientInsuranceId in the body. saveInsurance stays a nullable bool, so null is a
			// distinct value from false.
			var request = new UseSavedOrNewInsuranceInfoRequest
			{
				PatientInsuranceId = patientInsuranceId,
				InsuranceId = insuranceId,
				SubscriberId = subscriberId,
				SaveInsurance = saveInsurance,
                SubscriberFirstName = subscriberFirstName,
                SubscriberLastName = subscriberLastName,
                SubscriberDateOfBirth = subscriberDateOfBirth,
                SubscriberGroupNumber = subscriberGroupNumber,
                AlternateInsuranceName = alternateInsuranceName,
                RelationshipToSubscriberId = relationshipId,
                InsuranceCardImageDataFront = insuranceCardImageDataFront,
                InsuranceCardImageDataBack = insuranceCardImageDataBack
			};

			var jsonRequest = JsonConvert.SerializeObject(request);

			var provider = new RESTProvider();

			var response = await provider.PostAsync(ServiceConfiguration.UseSavedOrNewInsurance(visitIdEncrypted), jsonRequest, AuthToken, true);
            return ValidateUseSavedOrNewInsuranceInfoResponse(response);
		}

        public async Task<ServiceResponse> SendInsuranceCardToEhr(string patientInsuranceId)
        {
            var restProvider = new RESTProvider();
            // No body is sent and the patient insurance id is in the URL. The validator treats an
            // exactly empty reply string as success.
            var response = await restProvider.PostAsync(ServiceConfiguration.SendInsuranceCardToEhr(patientInsuranceId), jsonRequest: null, authToken: AuthToken, basicAuthentication: true);
            return ValidateSendInsuranceCardToEhrResponse(response);
        }

		public async Task<GetDependentInfoResponse> GetDependentInfo(string patientIdEncrypted)
		{
			var provider = new RESTProvider();
            // This reads dependents for one patient. GetUnRegisteredDependents and
            // AddUnRegisteredDependents share the same validator and response type.
            var response = await provider.GetAsync(ServiceConfiguration.GetDependentInfo(patientIdEncrypted), AuthToken);
            return ValidateGetDependentInfoResponse(response);
		}

		public async Task<GetDependentInfoResponse> GetUnRegisteredDependents()
		{
			var provider = new RESTProvider();
			var response = await provider.GetAsync(ServiceConfiguration.GetUnRegisteredDependents, AuthToken);
            return ValidateGetDependentInfoResponse(response);
		}

		public async Task<GetDependentInfoResponse> AddUnRegisteredDependents(List<Patient> patientList)
		{
            // The request body is a bare JSON array of UnregisteredDependent objects, not a
            // wrapper object. An empty patientList posts an empty array. A null patientList throws
            // NullReferenceException in the foreach before any request is made.
            var unregisteredDependentList = new List<UnregisteredDependent>();
            
			foreach (Patient patient in patientList)
			{
				// DateOfBirth is turned into text with ToShortDateString, which follows the
				// current culture. For example, 7 March 2010 becomes "3/7/2010" under en-US and
				// "07/03/2010" under en-GB. AddDependent instead sends a DateTime and lets
				// JsonConvert format it.
				unregisteredDependentList.Add(
				    new UnregisteredDependent
				    {
						CrmContactId = patient.ContactId, 
				        FirstName = patient.FirstName, 
				        LastName = patient.LastName, 
                        DateOfBirth = patient.DateOfBirth.ToShortDateString(), 
				        Gender = patient.Gender, 
						RelationshipTypeId = patient.RelationshipId,
						PatientLanguageId = patient.PatientLanguageId,
						IsHearingImpaired = patient.IsHearingImpaired,
						CareAuthorizationAccepted = patient.CareAuthorizationAccepted
				    });
			}

            var jsonRequest = JsonConvert.SerializeObject(unregisteredDependentList);
            var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.RegistrationAddUnregisteredDependents, jsonRequest, AuthToken, true);
            // The reply is mapped into GetDependentInfoResponse, the same type the dependent reads
            // return.
            return ValidateGetDependentInfoResponse(response);
		}

        public async Task<AddDependentResponse> AddDependent(string firstName, string lastName, long relationshipTypeId,
            string gender, DateTime dob, Guid employerAccountId, string subscriberId, long patientLangaugeId,
			bool isHearingImpaired)
        {
            // dob is sent as a DateTime, so JsonConvert writes it in its own ISO 8601 form by
            // default rather than as the culture-dependent string used for unregistered
            // dependents.
            var request = new AddDependentRequest
            {
                FirstName = firstName,
                LastName = lastName,
                Gender = gender,
                DateOfBirth = dob,
                RelationshipTypeId = relationshipTypeId,
                EmployerAccountId = employerAccountId,
                SubscriberId = subscriberId,
                PatientLanguageId = patientLangaugeId,
	            IsHearingImpaired = isHearingImpaired
            };

            var jsonRequest = JsonConvert.SerializeObject(request);

            var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.RegistrationAddDependent, jsonRequest, AuthToken, true);
            // Only the Patients array of the reply and its error messages are read; see
            // ValidateAddDependentResponse.
            return ValidateAddDependentResponse(response);
        }

        public async Task<ServiceResponse> InviteAdultDependent(string email, string patientIdEncrypted)
        {
            // The email is sent as given, with no format check here.
            var request = new InviteAdultDependentRequest
            {
                EmailAddress = email,
                PatientIdEncrypted = patientIdEncrypted
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.RegistrationInviteAdultDependent, jsonRequest, AuthToken, true);
            return ValidateInviteAdultDependentResponse(response);
        }

        public async Task<DeleteDependentResponse> DeleteDependent(string patientIdEncrypted)
        {
            var request = new DeleteDependentRequest
            {
                PatientIdEncrypted = patientIdEncrypted
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.RegistrationDeleteDependent, jsonRequest, AuthToken, true);
            // As for AddDependent, only the Patients array and the error messages are read from
            // the reply.
            return ValidateDeleteDependentResponse(response);
        }

		public async Task<ServiceResponse> RemoveAssociation(string patientIdEncrypted)
        {
            RESTProvider restProvider = new RESTProvider();

            // This body-less POST puts the patient id in the URL, and the generic
            // ValidateResponse<ServiceResponse> judges the reply.
            string response = await restProvider.PostAsync(
                ServiceConfiguration.RemovePatientAssociation(patientIdEncrypted),
                jsonRequest: null,
                authToken: AuthToken,
                basicAuthentication: true);

			return ValidateResponse<ServiceResponse>(response);
        }

		public async Task<ServiceResponse> LastProfileUpdate(string patientIdEncrypted)
        {
			// The patient id is sent twice: in the URL through
			// ServiceConfiguration.LastProfileUpdate and in the GenericPatientRequest body.
			var request = new GenericPatientRequest
			{
				PatientIdEncrypted = patientIdEncrypted
			};

			var jsonRequest = JsonConvert.SerializeObject(request);

			var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.LastProfileUpdate(patientIdEncrypted), jsonRequest, AuthToken, true);

            // The reply is checked with ValidateProfilePictureResponse, and the resulting
            // ProfilePictureResponse is returned as a ServiceResponse.
            return ValidateProfilePictureResponse(response);
        }

        public async Task<ProfilePictureResponse> ClearProfilePicture(string patientIdEncrypted)
        {
            // This uses the same GenericPatientRequest body as LastProfileUpdate, but here the
            // patient id is only in the body.
            var request = new GenericPatientRequest
            {
                PatientIdEncrypted = patientIdEncrypted
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.PatientDetailClearProfilePicture, jsonRequest, AuthToken, true);

            return ValidateProfilePictureResponse(response);
        }

        public async Task<ProfilePictureResponse> SaveProfilePicture(string patientIdEncrypted, string imageData, string filename)
        {
            // imageData and filename are passed through unchanged, with no size or format check
            // here.
            var request = new SaveProfilePictureRequest
            {
                PatientIdEncrypted = patientIdEncrypted,
                ImageData = imageData,
                TemporaryFileName = filename
            };

            string jsonRequest = JsonConvert.SerializeObject(request);

            var provider = new RESTProvider();
            var response = await provider.PostAsync(ServiceConfiguration.PatientDetailSaveProfilePicture, jsonRequest, AuthToken, true);

            return ValidateProfilePictureResponse(response);
        }

		public async Task<ServiceResponse> AddServiceCode(string patientIdEncrypted, string code)
		{
			var provider = new RESTProvider();
            // Both values go into the URL and nothing is posted. code is handed to
            // ServiceConfiguration.AddServiceCode as given.
            var response = await provider.PostAsync(ServiceConfiguration.AddServiceCode(patientIdEncrypted, code), jsonRequest: null, authToken: AuthToken, basicAuthentication: true);
            return ValidateAddServiceCodeResponse(response);
		}

        public async Task<TytoPairingResponse> GetTytoPairingInfo(string patientIdEncrypted, string ssid, string ssidPassword)
        {
            // This sets PatientId and leaves StationId unset. GetTytoStationPairingInfo does the
            // reverse with the same request type and validator.
            var request = new TytoPairingRequest
            {
                PatientId = patientIdEncrypted,
                Ssid = ssid,
                SsidPassword = ssidPassword
            };

            var jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.TytoDevicePairing,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            return ValidateTytoPairingResponse(response);
        }

        public async Task<TytoTermsResponse> GetTytoTermsInfo()
        {
            RESTProvider restProvider = new RESTProvider();
            // This is a token-only GET for the terms, with no request body or patient id.
            var response = await restProvider.GetAsync(ServiceConfiguration.TytoTerms, AuthToken);
            return ValidateTytoTermsResponse(response);
        }

        public async Task<TytoPairingResponse> GetTytoStationPairingInfo(string stationId, string ssid, string ssidPassword)
        {
            // This sets StationId instead of PatientId. Both Tyto pairing calls share
            // TytoPairingResponse and its validator.
            var request = new TytoPairingRequest
            {
                StationId = stationId,
                Ssid = ssid,
                SsidPassword = ssidPassword
            };

            var jsonRequest = JsonConvert.SerializeObject(request);

            RESTProvider restProvider = new RESTProvider();

            string response = await restProvider.PostAsync(
                ServiceConfiguration.TytoDeviceStationPairing,
                jsonRequest,
                AuthToken,
                basicAuthentication: true);

            return ValidateTytoPairingResponse(response);
        }

        // Response Validation
		private TytoPairingResponse ValidateTytoPairingResponse(string response)
        {
            // The object is created up front so the catch can mark this same object failed. If
            // ToObject succeeds but ParseErrorMessages then throws, the mapped fields are kept and
            // only Successful and the added message change. Validators that build a fresh error
            // object in their catch drop such data.
            var responseObject = new TytoPairingResponse();

            try
            {
                Logger.Instance.Debug("Tyto pairing response: {0}", response);

                var responseJson = JObject.Parse(response);
                responseObject = responseJson.ToObject<TytoPairingResponse>();
                ParseErrorMessages(responseObject, responseJson);
                // Successful is true only when Messages is empty after ParseErrorMessages: zero
                // messages gives true, and one or more gives false.
                responseObject.Successful = responseObject.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed tyto pairing response");
                responseObject.Successful = false;
                // Whether JObject.Parse rejected the text or ToObject could not convert a field,
                // the caller gets the same failed object with one extra message.
                responseObject.AddMessage(ParseResponseException);
            }

            return responseObject;
        }

        private TytoTermsResponse ValidateTytoTermsResponse(string response)
        {
            // This follows the same flow as the pairing validator, with one object reused in the
            // catch.
            var responseObject = new TytoTermsResponse();

            try
            {
                Logger.Instance.Debug("Get tyto terms response: {0}", response);

                var responseJson = JObject.Parse(response);
                responseObject = responseJson.ToObject<TytoTermsResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get tyto terms response");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
            }

            return responseObject;
        }

        private ProfilePictureResponse ValidateProfilePictureResponse(string response)
        {
            // The same validator serves ClearProfilePicture, SaveProfilePicture and
            // LastProfileUpdate.
            var responseObject = new ProfilePictureResponse();

            try
            {
                Logger.Instance.Debug("Profile picture response: {0}", response);

                var responseJson = JObject.Parse(response);
                responseObject = responseJson.ToObject<ProfilePictureResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse profile picture response");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
            }

            return responseObject;
        }

        private DeleteDependentResponse ValidateDeleteDependentResponse(string response)
        {
            var responseObject = new DeleteDependentResponse();

            try
            {
                Logger.Instance.Debug("Delete dependent response: {0}", response);

                var responseJson = JObject.Parse(response);
                // Only the Patients property is pulled from the JSON, and no other reply fields
                // are mapped onto DeleteDependentResponse here. A reply without Patients leaves
                // that property at its default and does not by itself fail the call.
                var patientsToken = responseJson["Patients"];
                if (patientsToken != null)
                {
                    responseObject.Patients = patientsToken.ToObject<List<Patient>>();
                }

                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse delete dependent response");
                // A fresh object is returned, so any Patients already read are dropped on failure.
                var errorResponseObject = new DeleteDependentResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private ServiceResponse ValidateAddServiceCodeResponse(string response)
		{
			var responseObject = new ServiceResponse();

			try
			{
				Logger.Instance.Debug("Add service code response: {0}", response);

                var responseJson = JObject.Parse(response);
				// Nothing is deserialized here. The reply matters only for its error messages, so
				// any JSON object that yields no messages is a success.
				ParseErrorMessages(responseObject, responseJson);
				responseObject.Successful = responseObject.Messages.Count < 1;
				return responseObject;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to parse add service coderesponse");
				var errorResponseObject = new ServiceResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

        private ServiceResponse ValidateInviteAdultDependentResponse(string response)
        {
            var responseObject = new ServiceResponse();

            try
            {
                Logger.Instance.Debug("Invite adult dependent response: {0}", response);

                var responseJson = JObject.Parse(response);
                // This is the same messages-only check as the add service code validator.
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse invite adult dependent response");
                var errorResponseObject = new ServiceResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }


        private GetInsuranceInfoResponse ValidateGetInsuranceInfoResponse(string response)
        {
            var responseObject = new GetInsuranceInfoResponse();

            try
            {
                Logger.Instance.Debug("get insurance info response: {0}", response);

                var insuranceInfo = JObject.Parse(response);
                if (insuranceInfo != null)
                {
                    responseObject = insuranceInfo.ToObject<GetInsuranceInfoResponse>();
                }
                // ParseErrorMessages runs on the mapped object that replaced the one made above,
                // so any messages it adds reach the returned object.
                ParseErrorMessages(responseObject, insuranceInfo);

                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse get insurance info response");
                var errorResponseObject = new GetInsuranceInfoResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private GetPatientInsuranceInfoResponse ValidateGetPatientInsuranceInfoResponse(string response)
		{
			var responseObject = new GetPatientInsuranceInfoResponse();

			try
            {
                Logger.Instance.Debug("get patient insurance info response: {0}", response);

                var patientInsuranceInfo = JObject.Parse(response);
                if (patientInsuranceInfo != null)
                {
                    responseObject = patientInsuranceInfo.ToObject<GetPatientInsuranceInfoResponse>();
                }
                ParseErrorMessages(responseObject, patientInsuranceInfo);

                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse get patient insurance info response");
                var errorResponseObject = new GetPatientInsuranceInfoResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
		}

		private ServiceResponse ValidateAddInsuranceInfoResponse(string response)
		{
			// Unlike most validators, the catch here replaces responseObject and falls through to
			// the single return below instead of returning from inside the catch.
			ServiceResponse responseObject = new ServiceResponse();

			try
			{
				Logger.Instance.Debug("Add patient insurance information: {0}", response);

				var responseJson = JObject.Parse(response);
				ParseErrorMessages(responseObject, responseJson);

				responseObject.Successful = responseObject.Messages.Count < 1;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to Add patient insurance information response");
				var errorResponseObject = new ServiceResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				responseObject = errorResponseObject;
			}

			return responseObject;
		}

		private ServiceResponse ValidateDeleteInsuranceInfoResponse(string response)
		{
			// This has the same shape as the add insurance validator: it checks messages only and
			// does no deserialization.
			ServiceResponse responseObject = new ServiceResponse();

			try
			{
				Logger.Instance.Debug("Delete patient insurance information: {0}", response);

				var responseJson = JObject.Parse(response);
				ParseErrorMessages(responseObject, responseJson);

				responseObject.Successful = responseObject.Messages.Count < 1;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to delete patient insurance information response");
				var errorResponseObject = new ServiceResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				responseObject = errorResponseObject;
			}

			return responseObject;
		}

		private UseSavedOrNewInsuranceInfoResponse ValidateUseSavedOrNewInsuranceInfoResponse(string response)
		{

			var responseObject = new UseSavedOrNewInsuranceInfoResponse();

			try
			{
				Logger.Instance.Debug("Use saved or new patient insurance information: {0}", response);

				var patientInsuranceInfo = JObject.Parse(response);

				if (patientInsuranceInfo != null)
				{
					responseObject = patientInsuranceInfo.ToObject<UseSavedOrNewInsuranceInfoResponse>();
				}

                // The mapped object replaced the one made above, and ParseErrorMessages adds its
                // messages to that replacement.
                ParseErrorMessages(responseObject, patientInsuranceInfo);

                responseObject.Successful = responseObject.Messages.Count < 1;

				return responseObject;
			}
			catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to use saved or new insurance information response");
                var errorResponseObject = new UseSavedOrNewInsuranceInfoResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
			}
		}

		private GetDependentInfoResponse ValidateGetDependentInfoResponse(string response)
		{
			// This is shared by GetDependentInfo, GetUnRegisteredDependents and
			// AddUnRegisteredDependents.
			var responseObject = new GetDependentInfoResponse();

			try
			{
				Logger.Instance.Debug("get dependent info response: {0}", response);

                var dependentInfo = JObject.Parse(response);

				if (dependentInfo != null)
				{
					responseObject = dependentInfo.ToObject<GetDependentInfoResponse>();
				}

                ParseErrorMessages(responseObject, dependentInfo);

                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to parse get dependent info response");
				var errorResponseObject = new GetDependentInfoResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

		private AddDependentResponse ValidateAddDependentResponse(string response)
		{
			var responseObject = new AddDependentResponse();

			try
			{
                Logger.Instance.Debug("Add dependent response: {0}", response);

                var responseJson = JObject.Parse(response);
                // As with delete, only Patients is read. A missing Patients key leaves the
                // property unset and does not by itself make the call fail.
                var patientsToken = responseJson["Patients"];
                if (patientsToken != null)
                {
                    responseObject.Patients = patientsToken.ToObject<List<Patient>>();
                }

                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to parse add dependent response");
				var errorResponseObject = new AddDependentResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

        private GetPatientSettingsResponse ValidatePatientSettingsResponse(string response)
        {
            var responseObject = new GetPatientSettingsResponse();

            try
            {
                Logger.Instance.Debug("Get patient settings response: {0}", response);

                var responseJson = JObject.Parse(response);
				// The root JSON object itself is mapped onto PatientSettings and stored on the
				// response, rather than onto GetPatientSettingsResponse. Because responseObject is
				// kept in the catch, settings already mapped survive a later failure in
				// ParseErrorMessages.
				responseObject.PatientSettings = responseJson.ToObject<PatientSettings>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get patient settings");
                responseObject.Successful = false;
                responseObject.AddMessage(ParseResponseException);
            }

            return responseObject;
        }

        private ServiceResponse ValidateUpdateSecurityQuestionsResponse(string response)
        {
            var responseObject = new ServiceResponse();

            try
            {
                Logger.Instance.Debug("Update security questions response: {0}", response);

                var responseJson = JObject.Parse(response);

                // This checks messages only; no data from the reply is kept.
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse update security question response");
                var errorResponseObject = new ServiceResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

		private CustomDemographicsResponse ValidateCustomDemographicsResponse(string response)
		{
			// This serves the GET path. ValidateUpdateCustomDemographicsResponse does the same for
			// the update and differs only in its log text.
			var responseObject = new CustomDemographicsResponse();

			try
			{
				Logger.Instance.Debug("Custom demographic info response: {0}", response);
                var responseJson = JObject.Parse(response);
				responseObject = responseJson.ToObject<CustomDemographicsResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to get custom demographic info");
				var errorResponseObject = new CustomDemographicsResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

		private PatientLanguagesResponse ValidatePatientLanguagesResponse(string response)
		{
			var responseObject = new PatientLanguagesResponse();

			try
			{
				Logger.Instance.Debug("Patient Languages response: {0}", response);

                var responseJson = JObject.Parse(response);
				// The whole reply maps onto PatientLanguagesResponse before messages are parsed
				// from the same JSON.
				responseObject = responseJson.ToObject<PatientLanguagesResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
				return responseObject;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to get Patient Languages");
				var errorResponseObject = new PatientLanguagesResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

		private CustomDemographicsResponse ValidateUpdateCustomDemographicsResponse(string response)
		{
			var responseObject = new CustomDemographicsResponse();

			try
			{
				Logger.Instance.Debug("Update Custom demographic info response: {0}", response);
                var responseJson = JObject.Parse(response);
				responseObject = responseJson.ToObject<CustomDemographicsResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to get update custom demographic info");
				var errorResponseObject = new CustomDemographicsResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

		private EligibilityAccountsResponse ValidateEligibilityAccountResponse(string response)
		{
			var responseObject = new EligibilityAccountsResponse();

			try
			{
				Logger.Instance.Debug("Eligibility account info response: {0}", response);
                var responseJson = JObject.Parse(response);
				// The whole reply maps onto EligibilityAccountsResponse, and a fresh failed object
				// replaces it on any exception.
				responseObject = responseJson.ToObject<EligibilityAccountsResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to get eligibility account info");
				var errorResponseObject = new EligibilityAccountsResponse { Successful = false };
				errorResponseObject.AddMessage(ParseResponseException);
				return errorResponseObject;
			}
		}

        private VerifyCoreServicesResponse ValidateCoreServicesResponse(string response)
        {
            var responseObject = new VerifyCoreServicesResponse();

            try
            {
                Logger.Instance.Debug("Verify core services response: {0}", response);
                var responseJson = JObject.Parse(response);
                // As with patient settings, the root object itself is mapped into
                // DorvoraCoreServices rather than into a nested property.
                responseObject.DorvoraCoreServices = responseJson.ToObject<DorvoraCoreServices>();
                ParseErrorMessages(responseObject, responseJson);
                // Successful depends only on the message count, not on whether DorvoraCoreServices
                // came out populated.
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get core services info");
                var errorResponseObject = new VerifyCoreServicesResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private PatientContactInfoResponse ValidatePatientContactInfoResponse(string response)
        {
            var responseObject = new PatientContactInfoResponse();

            try
            {
                Logger.Instance.Debug("Patient contact info response: {0}", response);
                var responseJson = JObject.Parse(response);
                // Both contact validators map the full reply onto PatientContactInfoResponse; this
                // one serves ContactInfo, the other serves UpdateContactInfo.
                responseObject = responseJson.ToObject<PatientContactInfoResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get patient contact info");
                var errorResponseObject = new PatientContactInfoResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private PatientContactInfoResponse ValidateUpdateContactInfoResponse(string response)
        {
            var responseObject = new PatientContactInfoResponse();

            try
            {
                Logger.Instance.Debug("Patient contact info update response: {0}", response);
                var responseJson = JObject.Parse(response);
                responseObject = responseJson.ToObject<PatientContactInfoResponse>();
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to update patient contact info");
                var errorResponseObject = new PatientContactInfoResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private PatientDetailsResponse ValidatePatientDetailsResponse(string response)
        {
            var responseObject = new PatientDetailsResponse();

            try
            {
                Logger.Instance.Debug("Patient medical details response: {0}", response);

                var patientDetailsInfo = JObject.Parse(response);

                if (patientDetailsInfo != null)
                {
                    // This serves Details, mapping the whole reply onto PatientDetailsResponse
                    // before its messages are read.
                    responseObject = patientDetailsInfo.ToObject<PatientDetailsResponse>();
                }

                ParseErrorMessages(responseObject, patientDetailsInfo);

                responseObject.Successful = responseObject.Messages.Count < 1;

                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to get patient medical details");
                var errorResponseObject = new PatientDetailsResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private PatientDetailsResponse ValidatePatientDetailsUpdateResponse(string response)
        {
            var responseObject = new PatientDetailsResponse();

            try
            {
                Logger.Instance.Debug("Patient medical details update response: {0}", response);

                // An empty or whitespace-only reply returns success with no data and no messages.
                if (string.IsNullOrWhiteSpace(response))
                {
                    responseObject.Successful = true;
                    return responseObject;
                }

                // A non-empty reply is not deserialized; it is only searched for error messages.
                var patientDetailsInfo = JObject.Parse(response);
                ParseErrorMessages(responseObject, patientDetailsInfo);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to update patient medical details");
                var errorResponseObject = new PatientDetailsResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }

        private ServiceResponse ValidateSendInsuranceCardToEhrResponse(string response)
        {
            var responseObject = new ServiceResponse();

            // Here the logging happens before the try. Only the exact empty string counts as
            // success; unlike the medical update validator, null or whitespace goes on to
            // JObject.Parse.
            Logger.Instance.Debug("Send insurance card to EHR response: {0}", response);

            if (response == string.Empty)
            {
                responseObject.Successful = true;
                return responseObject;
            }

            try
            {
                // Any failure from parsing turns into a failed ServiceResponse carrying
                // ParseResponseException.
                var responseJson = JObject.Parse(response);
                ParseErrorMessages(responseObject, responseJson);
                responseObject.Successful = responseObject.Messages.Count < 1;
                return responseObject;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse send insurance card to EHR response");
                var errorResponseObject = new ServiceResponse { Successful = false };
                errorResponseObject.AddMessage(ParseResponseException);
                return errorResponseObject;
            }
        }
    }
}
