namespace Mobile.VELTALOR.Common
{
    public class UserSecurityQuestion
    {
    }
}
