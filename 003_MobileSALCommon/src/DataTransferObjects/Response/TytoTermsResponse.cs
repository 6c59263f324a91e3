namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class TytoTermsResponse : ServiceResponse
    {
    }
}
