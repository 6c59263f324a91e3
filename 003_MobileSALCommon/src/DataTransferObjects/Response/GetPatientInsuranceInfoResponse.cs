/*
 * Returns a patient's saved insurance entries as PatientInsurance records.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetPatientInsuranceInfoResponse : ServiceResponse
    {
        public List<PatientInsurance> PatientInsurances { get; set; }
    }
}
