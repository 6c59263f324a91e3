namespace Mobile.VELTALOR.Common
{
    public class PrescriptionPendingForDdi
    {
    }
}
