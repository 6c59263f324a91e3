/*
 * Declares an empty class that carries no properties or behaviour.
 */
namespace Mobile.VELTALOR.Common
{
    public class Billing
    {
    }
}
