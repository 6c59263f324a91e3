namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class CustomDemographicsResponse : ServiceResponse
    {
    }
}
