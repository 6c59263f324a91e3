/*
 * Describes one patient: ids, name, birth date, gender, relationship and language ids, and two
 * flags.
 */
using System;

namespace Mobile.VELTALOR.Common
{
    public class Patient
    {
        public string PatientIdEncrypted { get; set; }
        public string ContactId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset birth date reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public string Gender { get; set; }
        public long RelationshipId { get; set; }
        public long PatientLanguageId { get; set; }
        public bool IsHearingImpaired { get; set; }
        public bool CareAuthorizationAccepted { get; set; }
    }
}
