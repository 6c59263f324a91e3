namespace Mobile.VELTALOR.Common
{
    public class PharmacyBrief
    {
    }
}
