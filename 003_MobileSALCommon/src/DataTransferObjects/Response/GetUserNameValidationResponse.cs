/*
 * Reports with one bool whether a user name already exists.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetUserNameValidationResponse : ServiceResponse
    {
        public bool UserNameExists { get; set; }
    }
}
