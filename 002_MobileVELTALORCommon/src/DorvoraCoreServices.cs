namespace Mobile.VELTALOR.Common
{
    public class DorvoraCoreServices
    {
    }
}
