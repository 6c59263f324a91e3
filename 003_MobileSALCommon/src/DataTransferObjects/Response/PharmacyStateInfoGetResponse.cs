/*
 * Returns pharmacies in the brief form, with only an id and a name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PharmacyStateInfoGetResponse : ServiceResponse
    {
        public List<PharmacyBrief> Pharmacies { get; set; }
    }
}
