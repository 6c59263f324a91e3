/*
 * Carries only an encrypted patient id, for any call scoped to one patient.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class GenericPatientRequest
    {
        public string PatientIdEncrypted { get; set; }
    }
}
