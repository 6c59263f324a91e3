namespace Mobile.VELTALOR.Common
{
    public class Pharmacy
    {
    }
}
