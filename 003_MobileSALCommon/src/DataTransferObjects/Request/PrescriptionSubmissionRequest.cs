/*
 * Bundles the visit's pharmacy, patient and provider Erx ids, the provider Erx token, the visit id
 * and the saved prescriptions to submit.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class PrescriptionSubmissionRequest
    {
        public string PatientVisitPharmacyId { get; set; }
        public string PatientErxId { get; set; }
        public string ProviderErxId { get; set; }
        public string ProviderErxToken { get; set; }
        public string VisitId { get; set; }
        public List<PrescriptionPending> PendingPrescriptions { get; set; }
    }
}
