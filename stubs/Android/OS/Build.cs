// Stand-in for the Android platform (Mono.Android): the build properties of a stand-in device,
// fixed values, only the members the libraries read.
namespace Android.OS
{
    public static class Build
    {
        public static string Manufacturer { get; } = "Generic";
        public static string Model { get; } = "Stand-in Device";

        public static class VERSION
        {
            public static string Release { get; } = "13";
        }
    }
}
