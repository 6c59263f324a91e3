/*
 * Identifies the dependent to delete by its encrypted patient id.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class DeleteDependentRequest
    {
        public string PatientIdEncrypted { get; set; }
    }
}
