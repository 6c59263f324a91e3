/*
 * Returns physician search results, each with a numeric id and first and last names.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PrimaryCarePhysicianSearchResponse : ServiceResponse
    {
        public List<PrimaryCarePhysician> PrimaryCarePhysicians { get; set; }
    }
}
