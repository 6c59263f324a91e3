namespace Mobile.VELTALOR.Common
{
    public class PrescriptionPending
    {
    }
}
