/*
 * Returns dependent information as a list of Patient records.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetDependentInfoResponse : ServiceResponse
    {
        public List<Patient> Patients { get; set; }
    }
}
