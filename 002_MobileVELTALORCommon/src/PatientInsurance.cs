/*
 * Records one saved insurance entry for a patient: its ids, subscriber identity and group number,
 * an alternate insurer name, and the relationship to the subscriber.
 */
using System;

namespace Mobile.VELTALOR.Common
{
    public class PatientInsurance
    {
        public string PatientInsuranceId { get; set; }
        public string InsuranceId { get; set; }
        public string SubscriberId { get; set; }
        public string SubscriberFirstName { get; set; }
        public string SubscriberLastName { get; set; }
        /// <summary>
        /// Nullable, so a missing subscriber birth date stays null.
        /// </summary>
        public DateTime? SubscriberDateOfBirth { get; set; }
        public string SubscriberGroupNumber { get; set; }
        public string AlternateInsuranceName { get; set; }
        public string RelationshipToSubscriberId { get; set; }
    }
}
