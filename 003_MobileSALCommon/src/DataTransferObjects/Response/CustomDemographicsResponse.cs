/*
 * Returns demographic answers in the same form UpdateCustomDemographicsRequest sends.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class CustomDemographicsResponse : ServiceResponse
    {
        public List<DemographicAnswer> Answers { get; set; }
    }
}
