/*
 * Links an employer account, identified by a Guid, to its name.
 */
using System;

namespace Mobile.VELTALOR.Common
{
    public class EligibilityAccount
    {
        public Guid EmployerAccountId { get; set; }
        public string Name { get; set; }
    }
}
