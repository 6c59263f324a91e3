/*
 * Pairs an invitation email with the dependent's encrypted patient id.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class InviteAdultDependentRequest
    {
        public string EmailAddress { get; set; }
        public string PatientIdEncrypted { get; set; }
    }
}
