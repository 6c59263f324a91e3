/*
 * Returns a list of insurers, each with a string id and a name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetInsuranceInfoResponse : ServiceResponse
    {
        public List<Insurance> Insurances { get; set; }
    }
}
