/*
 * Response data type that adds a Pharmacies list to the shared ServiceResponse fields.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class DeletePatientPharmacyResponse : ServiceResponse
    {
        public List<Pharmacy> Pharmacies { get; set; }
    }
}
