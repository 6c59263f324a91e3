/*
 * Returns the security questions offered among the account creation options.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetAccountCreationOptionsResponse : ServiceResponse
    {
        public List<SecurityQuestion> SecurityQuestions { get; set; }
    }
}
