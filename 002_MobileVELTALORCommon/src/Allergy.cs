namespace Mobile.VELTALOR.Common
{
    public class Allergy
    {
    }
}
