/*
 * Builds every backend address from one process-wide base address, and holds the signed-in user's
 * tokens in static properties that any caller can read or replace. Each address is a property or
 * method that calls Url when it is read. Setting BaseAddress later therefore changes every address
 * built afterwards, and reading any address before BaseAddress is set fails inside Url. Values
 * supplied by callers are turned from null into "" and then escaped with Uri.EscapeDataString
 * before they go into a path segment or a query. PharmacySearchUrl is the only builder that picks
 * its query parameters by case.
 */
using System;
using System.Collections.Generic;
using static System.Uri;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Addresses of the backend calls, all built on one base address, and the bearer token of the
    /// signed-in user.
    /// </summary>
    public static class ServiceConfiguration
    {
        /// <summary>
        /// Base address of the backend, e.g. "https://host:port"; set it before any call.
        /// </summary>
        public static string BaseAddress { get; set; }

        /// <summary>
        /// Bearer token sent with every call while set, with its refresh token and expiry (UTC).
        /// </summary>
        public static string BearerAuthToken { get; set; }
        public static string RefreshToken { get; set; }
        /// <summary>
        /// When it is never set, this holds DateTime.MinValue, which is earlier than any real time.
        /// </summary>
        public static DateTime BearerTokenExpiry { get; set; }

        private static string Url(string path)
        {
            return BaseAddress.TrimEnd('/') + "/" + path;
        }

        // Sign-in, tokens, password reset, app version
        public static string GetPatientAccount => Url("account/patient/login");
        public static string GetBearerTokenRequest => Url("token");
        public static string GetEpicThirdPartyLogInRequest => Url("token/epic/thirdparty");
        /// <summary>
        /// Every builder that takes a value turns null into "" before escaping, because
        /// EscapeDataString throws ArgumentNullException on null. A null token URL therefore sends
        /// an empty tokenApiUrl parameter instead of failing.
        /// </summary>
        public static string GetOpenIdConnectRequest(string tokenApiUrl) => Url("token/openidconnect?tokenApiUrl=" + EscapeDataString(tokenApiUrl ?? ""));
        public static string GetEpicDirectLogInRequest(string tokenApiUrl) => Url("token/epic/direct?tokenApiUrl=" + EscapeDataString(tokenApiUrl ?? ""));
        public static string PasswordResetRequest => Url("account/password/reset");
        /// <summary>
        /// The two values are escaped separately, so an '&amp;', '=' or '+' inside the user id or
        /// the token cannot end its parameter early or add a new one.
        /// </summary>
        public static string PasswordResetInfoRequest(string encryptedUserId, string passwordResetToken) => Url("account/password/reset/info?userId=" + EscapeDataString(encryptedUserId ?? "") + "&token=" + EscapeDataString(passwordResetToken ?? ""));
        public static string PasswordResetNewPasswordRequest => Url("account/password/reset/new");
        /// <summary>
        /// Values placed in a path segment are escaped as well, so a '/' inside the token becomes
        /// %2F and stays in that one segment instead of adding a path level.
        /// </summary>
        public static string RegisterNewUserInfoRequest(string inviteToken) => Url("account/invitation/" + EscapeDataString(inviteToken ?? ""));
        public static string LookupAppVersion => Url("lookup/appversion");
        /// <summary>
        /// All four parameters are always present, and an empty or null part gives an empty value
        /// such as "&amp;zip=".
        /// </summary>
        public static string GetGeoLocationByaddress(string address, string city, string state, string zip) => Url("geocode?address=" + EscapeDataString(address ?? "") + "&city=" + EscapeDataString(city ?? "") + "&state=" + EscapeDataString(state ?? "") + "&zip=" + EscapeDataString(zip ?? ""));

        // Account creation and registration
        public static string CreateAccountOptions => Url("account/create/options");
        public static string CreateAccountUserNameExists => Url("account/create/usernameexists");
        public static string CreateAccount => Url("account/create");
        public static string RegistrationStart(string contactId) => Url("registration/start/" + EscapeDataString(contactId ?? ""));
        public static string LookupPatientRelationships => Url("lookup/patientrelationships");
        public static string RegistrationEmailAddressExists => Url("registration/emailaddressexists");
        public static string RegistrationCheckEligibility => Url("registration/checkeligibility");
        public static string RegistrationAddUser => Url("registration/adduser");
        public static string RegistrationAddDependent => Url("registration/adddependent");
        public static string RegistrationAddUnregisteredDependents => Url("registration/addunregistereddependents");
        public static string RegistrationInviteAdultDependent => Url("registration/inviteadultdependent");
        public static string RegistrationDeleteDependent => Url("registration/deletedependent");
        public static string CreateRegistration => Url("registration/create");
        public static string GetRegistrationOptions => Url("registration/options");

        // Lookups and providers
        public static string LookupMedicationSearch(string searchString) => Url("lookup/medications?search=" + EscapeDataString(searchString ?? ""));
        public static string PrimaryCarePhysicianSearch(string searchString) => Url("lookup/primarycarephysicians?search=" + EscapeDataString(searchString ?? ""));
        public static string LookupSecurityQuestionList => Url("lookup/securityquestions");
        public static string GetMedicalSpecialties => Url("providers/medicalspecialties");
        /// <summary>
        /// The state comes first, then serviceLineId, and both are escaped.
        /// </summary>
        public static string GetOnDemandProviders(string stateAbbreviation, string serviceLineId) => Url("providers/ondemand?state=" + EscapeDataString(stateAbbreviation ?? "") + "&serviceLineId=" + EscapeDataString(serviceLineId ?? ""));

        // Account admin
        public static string UpdatePassword => Url("account/password/update");
        public static string GetUserSecurityQuestions => Url("account/securityquestions");
        public static string UpdateUserSecurityQuestions => Url("account/securityquestions/update");
        public static string UpdateEmail => Url("account/email/update");

        // Pharmacies and prescriptions
        public static string PharmacySearchUrl(PharmacyService.PharmacySearchSelection searchSelection, PharmacyService.PHARMACY_FILTER_BY_TYPE filterType, string radius, List<string> searchParams, string visitState)
        {
            string query;
            switch (searchSelection._type)
            {
                case PharmacyService.PHARMACY_SEARCH_SELECTION.LOCATION:
                    query = "latitude=" + EscapeDataString(searchParams[0]) + "&longitude=" + EscapeDataString(searchParams[1]);
                    break;
                case PharmacyService.PHARMACY_SEARCH_SELECTION.ZIP:
                    query = "zip=" + EscapeDataString(searchParams[0]);
                    break;
                case PharmacyService.PHARMACY_SEARCH_SELECTION.CITY_STATE:
                    query = "city=" + EscapeDataString(searchParams[0]) + "&state=" + EscapeDataString(searchParams[1]);
                    break;
                // Any other selection adds no location part, so the query would begin with
                // "&filter=". The TrimStart at the return removes that leading '&'.
                default:
                    query = "";
                    break;
            }

            // The filter is written with the enum member's name and is not escaped, so
            // PHARMACY_FILTER_BY_TYPE.RETAIL gives "filter=RETAIL". A null radius gives an empty
            // "radius=". Traced for ZIP with "75001", RETAIL, "5" and "TX", the query is
            // "zip=75001&filter=RETAIL&radius=5&visitState=TX".
            query += "&filter=" + filterType + "&radius=" + EscapeDataString(radius ?? "");
            // visitState is added only when it has text, so both null and "" leave the parameter
            // out.
            if (!string.IsNullOrEmpty(visitState))
            {
                query += "&visitState=" + EscapeDataString(visitState);
            }

            // The TrimStart changes the query only in the default case, where the query begins
            // with '&'.
            return Url("pharmacies/search?" + query.TrimStart('&'));
        }
        public static string PatientPharmacyList => Url("patient/pharmacies");
        public static string PatientPharmacyAdd => Url("patient/pharmacies/add");
        public static string PatientPharmacyDelete => Url("patient/pharmacies/delete");
        /// <summary>
        /// The state abbreviation is placed in the path, not the query, so "TX" gives
        /// pharmacies/state/TX.
        /// </summary>
        public static string PharmacyStateInfoForState(string stateAbbreviation) => Url("pharmacies/state/" + EscapeDataString(stateAbbreviation ?? ""));
        public static string PrescriptionSubmit => Url("prescriptions/submit");
        public static string PrescriptionPendingForDdi(string encryptedVisitId) => Url("prescriptions/pendingforddi/" + EscapeDataString(encryptedVisitId ?? ""));
        /// <summary>
        /// Both ids go in the query, each escaped on its own.
        /// </summary>
        public static string SavedPrescriptionRemove(string providerErxId, string savedPrescriptionId) => Url("prescriptions/saved/remove?providerErxId=" + EscapeDataString(providerErxId ?? "") + "&savedPrescriptionId=" + EscapeDataString(savedPrescriptionId ?? ""));

        // Patient details
        public static string PatientDetailContactInfo => Url("patient/contactinfo");
        public static string PatientDetailUpdateContactInfo => Url("patient/contactinfo/update");
        /// <summary>
        /// The patient id is placed as a path segment between "patient/" and the action, and the
        /// same pattern repeats in the builders below.
        /// </summary>
        public static string CustomDemographics(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/customdemographics");
        public static string PatientDetailLanguages => Url("patient/languages");
        public static string SettingsPatient => Url("patient/settings");
        public static string PatientDetailMedicalDetails => Url("patient/medicaldetails");
        public static string PatientDetailUpdateMedicalDetails => Url("patient/medicaldetails/update");
        public static string PatientPrimaryCarePhysician(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/pcp");
        public static string PrimaryCarePhysicianSaveFromSearch(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/pcp/fromsearch");
        public static string PrimaryCarePhysicianSaveFromManual => Url("patient/pcp/frommanual");
        public static string EligibilityAccounts => Url("patient/eligibilityaccounts");
        public static string VerifyCoreServices => Url("patient/coreservices");
        public static string GetInsuranceInfo => Url("insurance/info");
        public static string GetPatientRelationships => Url("insurance/patientrelationships");
        /// <summary>
        /// The flag is written as the literal "true" or "false". bool.ToString would give "True" or
        /// "False".
        /// </summary>
        public static string GetPatientInsuranceInfo(string patientIdEncrypted, bool isRTEInsurnaceEnabled) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/insurance?rte=" + (isRTEInsurnaceEnabled ? "true" : "false"));
        public static string AddPatientInsuranceInfo(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/insurance/add");
        /// <summary>
        /// The delete address and the update address below share the path up to the insurance id.
        /// Only the "/update" suffix tells them apart.
        /// </summary>
        public static string DeletePatientInsuranceInfo(string patientIdEncrypted, string patientInsuranceId) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/insurance/" + EscapeDataString(patientInsuranceId ?? ""));
        public static string UpdatePatientInsuranceInfo(string patientIdEncrypted, string patientInsuranceId) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/insurance/" + EscapeDataString(patientInsuranceId ?? "") + "/update");
        public static string UseSavedOrNewInsurance(string visitIdEncrypted) => Url("visit/" + EscapeDataString(visitIdEncrypted ?? "") + "/insurance");
        public static string SendInsuranceCardToEhr(string patientInsuranceId) => Url("insurance/" + EscapeDataString(patientInsuranceId ?? "") + "/sendcardtoehr");
        public static string GetDependentInfo(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/dependents");
        public static string GetUnRegisteredDependents => Url("patient/dependents/unregistered");
        public static string RemovePatientAssociation(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/removeassociation");
        public static string LastProfileUpdate(string patientIdEncrypted) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/profilepicture/lastupdate");
        public static string PatientDetailClearProfilePicture => Url("patient/profilepicture/clear");
        public static string PatientDetailSaveProfilePicture => Url("patient/profilepicture/save");
        /// <summary>
        /// The code goes in the query and is escaped, so "A B" becomes code=A%20B.
        /// </summary>
        public static string AddServiceCode(string patientIdEncrypted, string code) => Url("patient/" + EscapeDataString(patientIdEncrypted ?? "") + "/servicecode?code=" + EscapeDataString(code ?? ""));
        public static string TytoDevicePairing => Url("tyto/pairing");
        public static string TytoTerms => Url("tyto/terms");
        public static string TytoDeviceStationPairing => Url("tyto/stationpairing");
    }
}
