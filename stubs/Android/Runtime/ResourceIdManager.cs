// Stand-in for the Android platform (Mono.Android): only the member that the generated
// Resource.designer.cs calls. Without the Android build there are no resource ids to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
