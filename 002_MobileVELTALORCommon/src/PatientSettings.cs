/*
 * Carries a patient's encrypted id with the IsRTEInsuranceEnabled flag.
 */
namespace Mobile.VELTALOR.Common
{
    public class PatientSettings
    {
        public string PatientIdEncrypted { get; set; }
        public bool IsRTEInsuranceEnabled { get; set; }
    }
}
