/*
 * Returns the patient languages, each with a numeric id and a display name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientLanguagesResponse : ServiceResponse
    {
        public List<PatientLanguage> PatientLanguages { get; set; }
    }
}
