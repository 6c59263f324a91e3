/*
 * Declares an empty class with no properties or methods.
 */
namespace Mobile.VELTALOR.Common
{
    public class ReferenceDocument
    {
    }
}
