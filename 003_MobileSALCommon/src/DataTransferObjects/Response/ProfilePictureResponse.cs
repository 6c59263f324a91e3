namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class ProfilePictureResponse : ServiceResponse
    {
    }
}
