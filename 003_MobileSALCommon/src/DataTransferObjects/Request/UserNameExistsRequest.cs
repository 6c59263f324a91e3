/*
 * Carries one user name to check for existence.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UserNameExistsRequest
    {
        public string UserName { get; set; }
    }
}
