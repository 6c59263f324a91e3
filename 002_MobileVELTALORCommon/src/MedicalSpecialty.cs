namespace Mobile.VELTALOR.Common
{
    public class MedicalSpecialty
    {
    }
}
