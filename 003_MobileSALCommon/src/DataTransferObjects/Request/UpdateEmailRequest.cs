/*
 * Wraps an UpdateEmail object under a property of the same name.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UpdateEmailRequest
    {
        public UpdateEmail UpdateEmail { get; set; }
    }
}
