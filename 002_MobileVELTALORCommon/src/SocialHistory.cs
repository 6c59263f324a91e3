namespace Mobile.VELTALOR.Common
{
    public class SocialHistory
    {
    }
}
