/*
 * Names the encrypted patient whose pharmacies are requested.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class GetPatientPharmaciesRequest
    {
        public string PatientIdEncrypted { get; set; }
    }
}
