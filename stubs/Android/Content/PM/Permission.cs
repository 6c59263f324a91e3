// Stand-in for the Android platform (Mono.Android): the answer to a permission check, with
// Android's values (PERMISSION_GRANTED = 0, PERMISSION_DENIED = -1).
namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1,
    }
}
