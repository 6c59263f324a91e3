/*
 * Declares an empty class that holds no properties.
 */
namespace Mobile.VELTALOR.Common
{
    public class State
    {
    }
}
