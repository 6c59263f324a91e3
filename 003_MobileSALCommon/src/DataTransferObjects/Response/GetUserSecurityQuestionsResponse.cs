/*
 * Returns a user's security questions, each including an Answer field.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetUserSecurityQuestionsResponse : ServiceResponse
    {
        public List<UserSecurityQuestion> UserSecurityQuestions { get; set; }
    }
}
