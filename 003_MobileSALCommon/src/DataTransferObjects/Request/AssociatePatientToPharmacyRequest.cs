/*
 * Sends a full Pharmacy record together with an encrypted patient id.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class AssociatePatientToPharmacyRequest
    {
        public Pharmacy Pharmacy { get; set; }
        public string PatientIdEncrypted { get; set; }
    }
}
