/*
 * Carries the data for a new registration: names, birth date, gender, email and a relationship
 * type id.
 */
using System;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class CreateRegistration
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string Gender { get; set; }
        public string EmailAddress { get; set; }
        public long RelationshipTypeId { get; set; }
    }
}
