/*
 * Declares a class with no members, so instances hold no data.
 */
namespace Mobile.VELTALOR.Common
{
    public class Discharge
    {
    }
}
