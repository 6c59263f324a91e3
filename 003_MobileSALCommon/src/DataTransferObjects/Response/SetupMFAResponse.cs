/*
 * Service reply that carries only whether the MFA setup call returned true.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class SetupMFAResponse : ServiceResponse
    {
        public bool Result { get; set; }
    }
}
