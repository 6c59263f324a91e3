/*
 * Returns the multi-factor configuration as a single message string.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetMultiFactorAuthConfigurationResponse : ServiceResponse
    {
        public string Message { get; set; }
    }
}
