/*
 * Service reply that carries the PatientInsurance chosen or created when a visit uses saved or new
 * insurance.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UseSavedOrNewInsuranceInfoResponse : ServiceResponse
    {
        public PatientInsurance PatientInsurance { get; set; }
    }
}
