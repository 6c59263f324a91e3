/*
 * Carries the fields for adding a dependent: name, gender, birth date, relationship type, employer
 * account Guid, subscriber id, language and a hearing flag.
 */
using System;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class AddDependentRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public long RelationshipTypeId { get; set; }
        public Guid EmployerAccountId { get; set; }
        public string SubscriberId { get; set; }
        public long PatientLanguageId { get; set; }
        public bool IsHearingImpaired { get; set; }
    }
}
