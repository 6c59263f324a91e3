/*
 * Service reply that carries the patient's insurance record after a retail insurance update.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UpdatePatientRetailInsuranceResponse : ServiceResponse
    {
        public PatientInsurance PatientInsurance { get; set; }
    }
}
