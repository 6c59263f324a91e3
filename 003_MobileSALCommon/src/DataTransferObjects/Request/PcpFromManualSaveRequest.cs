/*
 * Carries a hand-entered physician record and a HasPrimaryPhysician flag for one encrypted
 * patient.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class PcpFromManualSaveRequest
    {
        public string PatientIdEncrypted { get; set; }
        public bool HasPrimaryPhysician { get; set; }
        public PrimaryCarePhysician Physician { get; set; }
    }
}
