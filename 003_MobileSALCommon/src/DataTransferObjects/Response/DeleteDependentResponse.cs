/*
 * Returns a list of Patient records after a dependent is deleted.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class DeleteDependentResponse : ServiceResponse
    {
        public List<Patient> Patients { get; set; }
    }
}
