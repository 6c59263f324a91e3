/*
 * Answers an email existence check with a single bool.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class EmailAddressExistsResponse : ServiceResponse
    {
        public bool EmailAddressExists { get; set; }
    }
}
