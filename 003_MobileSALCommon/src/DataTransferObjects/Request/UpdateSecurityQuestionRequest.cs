/*
 * Sends a list of security questions, each with an id, the question text and the answer.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UpdateSecurityQuestionRequest
    {
        public List<UserSecurityQuestion> UserSecurityQuestions { get; set; }
    }
}
