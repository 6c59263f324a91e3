/*
 * Names a pharmacy id and the encrypted patient to unlink it from.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class DeletePatientPharmacyRequest
    {
        public long PharmacyId { get; set; }
        public string PatientIdEncrypted { get; set; }
    }
}
