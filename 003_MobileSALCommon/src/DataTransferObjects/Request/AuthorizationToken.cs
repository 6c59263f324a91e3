namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    /// <summary>
    /// Basic credentials of a signed-in user.
    /// </summary>
    public class AuthorizationToken
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
