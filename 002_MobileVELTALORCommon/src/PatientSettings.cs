namespace Mobile.VELTALOR.Common
{
    public class PatientSettings
    {
    }
}
