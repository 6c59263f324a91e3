/*
 * Response data type carrying a Doctor, PlanInfo and VideoProvider, plus two on-demand visit
 * message strings, on top of the ServiceResponse fields.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class EnterWaitingRoomResponse : ServiceResponse
    {
        public Doctor Doctor { get; set; }
        public PlanInfo PlanInfo { get; set; }
        public VideoProvider VideoProvider { get; set; }
        public string PatientExamClientProviderOnDemandVisitMessage { get; set; }
        public string PatientExamDorvoraProviderOnDemandVisitMessage { get; set; }
    }
}
