/*
 * Declares an empty class; instances carry no data.
 */
namespace Mobile.VELTALOR.Common
{
    public class VisitReason
    {
    }
}
