namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetPatientInsuranceInfoResponse : ServiceResponse
    {
    }
}
