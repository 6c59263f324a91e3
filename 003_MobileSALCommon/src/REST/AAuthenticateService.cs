using Mobile.SAL.Common.DataTransferObjects.Request;

namespace Mobile.SAL.Common.REST
{
    /// <summary>
    /// Base of the services that call the backend with the signed-in user's credentials.
    /// </summary>
    public abstract class AAuthenticateService : AService
    {
        protected AAuthenticateService(string userName, string password)
        {
            AuthToken = new AuthorizationToken { UserName = userName, Password = password };
        }

        protected AuthorizationToken AuthToken { get; private set; }
    }
}
