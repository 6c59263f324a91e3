/*
 * Declares a class with no members; instances carry nothing.
 */
namespace Mobile.VELTALOR.Common
{
    public class PatientRegistration
    {
    }
}
