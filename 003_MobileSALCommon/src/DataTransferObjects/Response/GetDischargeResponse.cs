/*
 * Response data type grouping a Discharge with its release note, a Pharmacy, a list of reference
 * documents and VisitTracking data, on top of ServiceResponse.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetDischargeResponse : ServiceResponse
    {
        public Discharge Discharge { get; set; }
        public ReleaseNote DischargeReleaseNote { get; set; }
        public Pharmacy Pharmacy { get; set; }
        public List<ReferenceDocument> ReferenceMaterials { get; set; }
        public VisitTracking VisitTracking { get; set; }
    }
}
