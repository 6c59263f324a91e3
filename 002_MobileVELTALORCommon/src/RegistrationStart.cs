/*
 * Carries a contact id together with a first and a last name.
 */
namespace Mobile.VELTALOR.Common
{
    public class RegistrationStart
    {
        public string ContactId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
