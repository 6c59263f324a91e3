/*
 * Wraps Android's CheckSelfPermission for the microphone and camera permissions, sending both
 * checks through one private helper that returns a plain bool.
 */
using Android.Content;
using Android.Content.PM;

namespace Mobile.Util.Android.Cloned
{
    /// <summary>
    /// Asks the device whether the app holds a runtime permission.
    /// </summary>
    public static class PermissionManager
    {
        public static bool CheckMicPermissionAccess(Context context)
        {
            return IsGranted(context, global::Android.Manifest.Permission.RecordAudio);
        }

        public static bool CheckCameraPermissionAccess(Context context)
        {
            return IsGranted(context, global::Android.Manifest.Permission.Camera);
        }

        private static bool IsGranted(Context context, string permission)
        {
            // A null context yields false instead of throwing, and any result other than Granted
            // also counts as not held.
            return context != null && context.CheckSelfPermission(permission) == Permission.Granted;
        }
    }
}
