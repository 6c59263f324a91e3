/*
 * Carries only an app name, and AppVersionResponse returns it with a version.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class AppVersionRequest
    {
        public string AppName { get; set; }
    }
}
