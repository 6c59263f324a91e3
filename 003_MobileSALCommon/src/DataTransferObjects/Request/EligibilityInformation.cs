/*
 * Carries the identity for an eligibility check: names and birth date, employer account,
 * subscriber id, registration code, relationship type, and the primary member's names and birth
 * date.
 */
using System;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class EligibilityInformation
    {
        public DateTime DateOfBirth { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public Guid? EmployerAccountId { get; set; }
        public string SubscriberId { get; set; }
        public string RegistrationCode { get; set; }
        public long RelationshipType { get; set; }
        public string PrimaryFirstName { get; set; }
        public string PrimaryMiddleName { get; set; }
        public string PrimaryLastName { get; set; }
        /// <summary>
        /// Unlike DateOfBirth, the primary member's birth date is nullable and may stay unset.
        /// </summary>
        public DateTime? PrimaryDateOfBirth { get; set; }
    }
}
