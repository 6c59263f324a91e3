/*
 * Names the encrypted patient whose medical details are requested.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class PatientDetailsRequest
    {
        public string PatientIdEncrypted { get; set; }
    }
}
