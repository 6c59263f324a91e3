/*
 * Returns an app name and its version string.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class AppVersionResponse : ServiceResponse
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
    }
}
