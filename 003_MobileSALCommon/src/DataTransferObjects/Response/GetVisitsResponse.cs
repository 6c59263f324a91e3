/*
 * Response data type that adds a list of PatientVisit records to ServiceResponse.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetVisitsResponse : ServiceResponse
    {
        public List<PatientVisit> PatientVisits { get; set; }
    }
}
