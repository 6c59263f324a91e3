/*
 * Returns whether a patient has a primary physician, plus the physician record.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientPcpResponse : ServiceResponse
    {
        public bool HasPrimaryPhysician { get; set; }
        public PrimaryCarePhysician Physician { get; set; }
    }
}
