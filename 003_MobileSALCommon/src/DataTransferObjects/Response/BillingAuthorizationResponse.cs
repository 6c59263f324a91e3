/*
 * Response data type carrying a Doctor, Billing details and a VideoProvider alongside the shared
 * ServiceResponse fields.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class BillingAuthorizationResponse : ServiceResponse
    {
        public Doctor Doctor { get; set; }
        public Billing Billing { get; set; }
        public VideoProvider VideoProvider { get; set; }
    }
}
