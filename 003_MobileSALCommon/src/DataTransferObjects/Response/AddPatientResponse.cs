/*
 * Returns one Patient record alongside the inherited ServiceResponse members.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class AddPatientResponse : ServiceResponse
    {
        public Patient Patient { get; set; }
    }
}
