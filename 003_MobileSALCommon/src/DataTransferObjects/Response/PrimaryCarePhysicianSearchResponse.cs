namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PrimaryCarePhysicianSearchResponse : ServiceResponse
    {
    }
}
