/*
 * Service reply that wraps the DorvoraCoreServices status, with the IsAvailable flag and
 * Description the backend sends.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class VerifyCoreServicesResponse : ServiceResponse
    {
        public DorvoraCoreServices DorvoraCoreServices { get; set; }
    }
}
