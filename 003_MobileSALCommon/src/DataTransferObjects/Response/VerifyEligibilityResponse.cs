/*
 * Service reply that carries the NewUserEligibility result of an eligibility check.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class VerifyEligibilityResponse : ServiceResponse
    {
        public NewUserEligibility NewUserEligibility { get; set; }
    }
}
