/*
 * Service reply that carries the UserInfo of one user account.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UserAccountResponse : ServiceResponse
    {
        public UserInfo UserInfo { get; set; }
    }
}
