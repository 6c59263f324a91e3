/*
 * Response data type that adds a Pharmacies list to ServiceResponse.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PharmacySearchResponse : ServiceResponse
    {
        public List<Pharmacy> Pharmacies { get; set; }
    }
}
