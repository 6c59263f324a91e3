/*
 * Sends a list of pending prescriptions, each holding a medication id and name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class PrescriptionPassUnsubmittedPrescriptionsRequest
    {
        public List<PrescriptionPendingForDdi> PendingPrescriptions { get; set; }
    }
}
