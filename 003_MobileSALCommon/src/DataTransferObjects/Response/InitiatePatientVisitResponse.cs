/*
 * Response data type holding patient, visit reason, state and pregnancy answer lists, two links,
 * consent texts and boolean switches on top of ServiceResponse. The JsonProperty attributes bind
 * several properties to fixed JSON keys. Newtonsoft honours those keys when a parsed body is
 * converted with ToObject, as ValidateResponse does.
 */
using Mobile.VELTALOR.Common;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class InitiatePatientVisitResponse : ServiceResponse
    {
        public string TermsAndConditionsUrl { get; set; }
        public string HipaaUrl { get; set; }        
        public List<Patient> Patients { get; set; }
        public List<VisitReason> VisitReasons { get; set; }
        public List<State> States { get; set; }
        public List<PregnancyAnswer> PregnancyAnswers { get; set; }
        public bool IsVisitPreventedWithoutVideo { get; set; }
        public bool IsSelectProviderQuestionEnabled { get; set; }
        public bool IsLastDoctorVisitQuestionEnabled { get; set; }
        public bool DisplayMessageForScheduledVisitConnectPeriod { get; set; }
        public bool DisplayMessageForScheduledVisitWarningPeriod { get; set; }
        public bool PharmacySelectionRequired { get; set; }
        public bool AllStatesRequireVideo { get; set; }

        /// <summary>
        /// ConsentString, ConsentValueOne and ConsentValueTwo are filled from the keys
        /// ConsentToTreatmentText, TermsAndConditionsLabel and HipaaLabel, so renaming these
        /// properties leaves the JSON names unchanged.
        /// </summary>
        [JsonProperty("ConsentToTreatmentText")]
        public string ConsentString  { get; set; }
        [JsonProperty("TermsAndConditionsLabel")]
        public string ConsentValueOne  { get; set; }
        [JsonProperty("HipaaLabel")]
        public string ConsentValueTwo { get; set; }
        /// <summary>
        /// These two keys match their property names, so here the attribute only pins the JSON key
        /// if the property is ever renamed.
        /// </summary>
        [JsonProperty("OnDemandVisitExitMessage")]
        public string OnDemandVisitExitMessage  { get; set; }
        [JsonProperty("ScheduledVisitExitMessage")]
        public string ScheduledVisitExitMessage { get; set; }
        public bool LimitVisitsToRequestingPerson { get; set; }
        public bool VisitRequestsRestricted { get; set; }
        public string VisitRequestRestrictionTitle { get; set; }
        public string VisitRequestRestrictionMessage { get; set; }
        public bool DisplayOtherReasonDetails { get; set; }
        public string OtherReasonDetails { get; set; }
    }
}
