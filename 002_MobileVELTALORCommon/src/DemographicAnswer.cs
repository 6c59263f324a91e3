namespace Mobile.VELTALOR.Common
{
    public class DemographicAnswer
    {
    }
}
