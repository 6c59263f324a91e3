/*
 * Sends a list of answers, each keyed by its demographic question id.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UpdateCustomDemographicsRequest
    {
        public List<DemographicAnswer> Answers { get; set; }
    }
}
