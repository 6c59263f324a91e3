namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UseSavedOrNewInsuranceInfoResponse : ServiceResponse
    {
    }
}
