/*
 * Carries a new insurance entry for a patient: the insurer and subscriber fields of
 * PatientInsurance without its own id, plus front and back card images and two flags.
 */
using System;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class AddPatientInsuranceInfoRequest
    {
        public string InsuranceId { get; set; }
        public string SubscriberId { get; set; }
        public string SubscriberFirstName { get; set; }
        public string SubscriberLastName { get; set; }
        public DateTime? SubscriberDateOfBirth { get; set; }
        public string SubscriberGroupNumber { get; set; }
        public string AlternateInsuranceName { get; set; }
        public string RelationshipToSubscriberId { get; set; }
        /// <summary>
        /// Card images travel as strings inside the request body, so large images make the whole
        /// payload large.
        /// </summary>
        public string InsuranceCardImageDataFront { get; set; }
        public string InsuranceCardImageDataBack { get; set; }
        public bool isRTE { get; set; }
        public bool DeleteImage { get; set; }
    }
}
