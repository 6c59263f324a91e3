/*
 * Returns one PatientContact record holding the patient's contact details.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientContactInfoResponse : ServiceResponse
    {
        public PatientContact PatientContact { get; set; }
    }
}
