namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class RegistrationOptionsResponse : ServiceResponse
    {
    }
}
