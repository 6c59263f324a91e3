/*
 * Returns the registered user's first name, last name and email address.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class RegisterNewUserResponse : ServiceResponse
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
    }
}
