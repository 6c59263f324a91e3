/*
 * Response data type that adds a list of Pharmacy entries to the shared ServiceResponse fields.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class AssociatePatientToPharmacyResponse : ServiceResponse
    {
        public List<Pharmacy> Pharmacies { get; set; }
    }
}
