namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class EligibilityAccountsResponse : ServiceResponse
    {
    }
}
