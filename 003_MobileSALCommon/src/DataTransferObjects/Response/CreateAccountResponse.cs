/*
 * Returns the new account's encrypted user id and user name.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class CreateAccountResponse : ServiceResponse
    {
        public string UserIdEncrypted { get; set; }
        public string UserName { get; set; }
    }
}
