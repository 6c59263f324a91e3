namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class TytoPairingResponse : ServiceResponse
    {
    }
}
