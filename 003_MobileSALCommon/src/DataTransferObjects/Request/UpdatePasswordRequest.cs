/*
 * Nests a PasswordUpdate object rather than sending its fields flat.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UpdatePasswordRequest
    {
        public PasswordUpdate PasswordUpdate { get; set; }
    }
}
