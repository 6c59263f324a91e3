namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetDependentInfoResponse : ServiceResponse
    {
    }
}
