/*
 * Returns a list of medical specialties, each with a numeric id and a name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetMedicalSpecialtiesResponse : ServiceResponse
    {
        public List<MedicalSpecialty> MedicalSpecialties { get; set; }
    }
}
