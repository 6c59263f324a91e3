namespace Mobile.VELTALOR.Common
{
    public class Provider
    {
    }
}
