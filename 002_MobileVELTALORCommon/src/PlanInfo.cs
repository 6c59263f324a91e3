/*
 * Declares a class with no properties; instances hold no data.
 */
namespace Mobile.VELTALOR.Common
{
    public class PlanInfo
    {
    }
}
