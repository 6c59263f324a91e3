/*
 * Returns a patient's medications, allergies, medical conditions and social history, keyed by
 * encrypted patient id, with fields that match PatientDetailsUpdateRequest one for one.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientDetailsResponse : ServiceResponse
    {
        public string PatientIdEncrypted { get; set; }
        public List<Medication> PatientMedications { get; set; }
        public List<Allergy> PatientAllergies { get; set; }
        public List<MedicalCondition> PatientMedicalConditions { get; set; }
        public SocialHistory SocialHistory { get; set; }
    }
}
