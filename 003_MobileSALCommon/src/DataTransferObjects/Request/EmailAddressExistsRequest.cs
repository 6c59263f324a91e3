/*
 * Carries an email to check, along with an encrypted patient id and a contact id.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class EmailAddressExistsRequest
    {
        public string Email { get; set; }
        public string PatientIdEncrypted { get; set; }
        public string CrmContactId { get; set; }
    }
}
