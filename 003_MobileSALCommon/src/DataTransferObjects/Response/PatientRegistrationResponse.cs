/*
 * Response data type with registration results, eligibility status, links, relationship types,
 * security questions and PlanInfo on top of ServiceResponse.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientRegistrationResponse : ServiceResponse
    {
        /// <summary>
        /// IsEmailInvite, IsPrimary and PatientIdEncrypted are public fields rather than
        /// properties; by default Newtonsoft still reads and writes public fields.
        /// </summary>
        public bool IsEmailInvite;
        public bool IsPrimary;
        public bool CheckForPrimary { get; set; }
        public string Code { get; set; }
        public EligibilityStatus EligibilityStatus { get; set; }
        public string HipaaUrl { get; set; }
        public string PatientIdEncrypted;
        public string TermsAndConditionsUrl { get; set; }
        public PatientRegistration PatientRegistration { get; set; }
        public List<Relationship> RelationshipTypes { get; set; }
        public List<SecurityQuestion> SecurityQuestions { get; set; }
        public PlanInfo PlanInfo { get; set; }
    }
}
