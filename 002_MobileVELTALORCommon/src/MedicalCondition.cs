namespace Mobile.VELTALOR.Common
{
    public class MedicalCondition
    {
    }
}
