/*
 * Returns employer eligibility accounts, each with a Guid id and a name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class EligibilityAccountsResponse : ServiceResponse
    {
        public List<EligibilityAccount> EligibilityAccounts { get; set; }
    }
}
