namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class CreateRegistration
    {
    }
}
