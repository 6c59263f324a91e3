/*
 * Wraps one RegistrationStart record, which holds a contact id and names.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class RegistrationStartResponse : ServiceResponse
    {
        public RegistrationStart RegistrationStart { get; set; }
    }
}
