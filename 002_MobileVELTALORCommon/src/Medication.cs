namespace Mobile.VELTALOR.Common
{
    public class Medication
    {
    }
}
