/*
 * Returns security questions as id and text pairs, without answers.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientSecurityQuestionsResponse : ServiceResponse
    {
        public List<SecurityQuestion> SecurityQuestions { get; set; }
    }
}
