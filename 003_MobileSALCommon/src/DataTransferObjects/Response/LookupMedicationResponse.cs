/*
 * Returns the medications found by a lookup, each with a numeric id and a name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class LookupMedicationResponse : ServiceResponse
    {
        public List<Medication> Medications { get; set; }
    }
}
