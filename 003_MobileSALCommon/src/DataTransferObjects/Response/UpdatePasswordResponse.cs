/*
 * Service reply whose PasswordWasUpdate tells whether the password update went through.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UpdatePasswordResponse : ServiceResponse
    {
        public bool PasswordWasUpdate { get; set; }
    }
}
