/*
 * Declares a class with no members, so it carries no data.
 */
namespace Mobile.VELTALOR.Common
{
    public class ReleaseNote
    {
    }
}
