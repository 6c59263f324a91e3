/*
 * Describes a dependent by contact id, names, gender, relationship and language ids, and two
 * flags.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UnregisteredDependent
    {
        public string CrmContactId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Unlike the DateTime in Patient, the birth date here is a string, so its format is
        /// whatever the sender writes.
        /// </summary>
        public string DateOfBirth { get; set; }
        public string Gender { get; set; }
        public long RelationshipTypeId { get; set; }
        public long PatientLanguageId { get; set; }
        public bool IsHearingImpaired { get; set; }
        public bool CareAuthorizationAccepted { get; set; }
    }
}
