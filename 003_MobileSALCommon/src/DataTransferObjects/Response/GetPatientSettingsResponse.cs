/*
 * Returns one PatientSettings record for a patient.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetPatientSettingsResponse : ServiceResponse
    {
        public PatientSettings PatientSettings { get; set; }
    }
}
