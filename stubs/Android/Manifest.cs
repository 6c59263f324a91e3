// Stand-in for the Android platform (Mono.Android): the names of the permissions the libraries ask for.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }
}
