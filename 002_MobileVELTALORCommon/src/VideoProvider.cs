/*
 * Declares a class with no members and no behaviour.
 */
namespace Mobile.VELTALOR.Common
{
    public class VideoProvider
    {
    }
}
