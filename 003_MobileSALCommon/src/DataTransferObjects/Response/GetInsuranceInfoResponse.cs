namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetInsuranceInfoResponse : ServiceResponse
    {
    }
}
