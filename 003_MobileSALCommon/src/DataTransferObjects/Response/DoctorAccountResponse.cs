/*
 * Returns a Doctor record together with that doctor's current Schedule.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class DoctorAccountResponse : ServiceResponse
    {
        public Doctor Doctor { get; set; }
        public Schedule CurrentSchedule { get; set; }
    }
}
