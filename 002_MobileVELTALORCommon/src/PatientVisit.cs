/*
 * Declares an empty class that holds no data or behaviour.
 */
namespace Mobile.VELTALOR.Common
{
    public class PatientVisit
    {
    }
}
