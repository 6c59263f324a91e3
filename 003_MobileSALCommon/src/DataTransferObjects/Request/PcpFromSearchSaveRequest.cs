/*
 * Carries only a numeric primary physician id, with no patient id.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class PcpFromSearchSaveRequest
    {
        public long PrimaryPhysicianId { get; set; }
    }
}
